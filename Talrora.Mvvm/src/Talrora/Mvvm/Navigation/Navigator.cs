/*
 * Keeps one current view model in the page host plus a back stack of earlier ones, each paired
 * with a subject that emits a result when that view model's life ends. Goto resolves a new view
 * model from the service provider and either pushes the current one or ends it. Pop restores the
 * top stack entry and ends the current one with the given dialog result. Connect subscribes a
 * caller to the subject of a current or stacked view model. Each constructor call replaces the
 * static Instance.
 */
using Microsoft.Extensions.Logging;

using ReactiveUI;

using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Talrora.Mvvm.Navigation
{
    public class Navigator : INavigator
    {
        public static Navigator Instance { get; private set; }
        /// <summary>
        /// Pairs a stacked view model with the subject that will carry its result.
        /// </summary>
        internal class ViewModelStackEntry
        {
            public ViewModelStackEntry(
                ExtendedReactiveObject viewModel,
                ISubject<ViewModelResultModel> subject
            )
            {
                this.ViewModel = viewModel;
                this.Subject = subject;
            }
            public ExtendedReactiveObject ViewModel { get; set; }
            public ISubject<ViewModelResultModel> Subject { get; set; }
        }
        private readonly ConcurrentStack<ViewModelStackEntry> m_viewStack;
        private readonly IPageHost m_pageHost;
        private IServiceProvider m_serviceProvider;
        /// <summary>
        /// Subject of the view model shown in the page host; it is replaced whenever the current
        /// view model changes.
        /// </summary>
        private ISubject<ViewModelResultModel>? m_currentViewModelSubject;

        public Navigator(
            IServiceProvider serviceProvider,
            IPageHost pageHost)
        {
            Instance = this;
            m_serviceProvider = serviceProvider;
            m_pageHost = pageHost;
            m_currentViewModelSubject = new Subject<ViewModelResultModel>();

            m_viewStack = new ConcurrentStack<ViewModelStackEntry>();
        }

        public IObservable<ViewModelResultModel> Connect(ExtendedReactiveObject viewModel)
        {
            // The subject is looked up at subscription time, not when Connect is called. A view
            // model that is neither current nor stacked gives an observable that never emits or
            // completes.
            return Observable.Create<ViewModelResultModel>(
                observer =>
                {
                    IDisposable disposable = Disposable.Empty;
                    ISubject<ViewModelResultModel>? subject = null;

                    if (ReferenceEquals(m_pageHost.CurrentViewModel, viewModel))
                    {
                        subject = m_currentViewModelSubject;
                    }
                    else
                    {
                        // ToArray lists a ConcurrentStack top first, so the topmost entry for this
                        // view model is chosen.
                        subject = m_viewStack.ToArray().FirstOrDefault(x => ReferenceEquals(x.ViewModel, viewModel))?.Subject;
                    }

                    if (subject != null)
                    {
                        disposable = subject.Subscribe(observer);
                    }
                    return disposable;
                });
        }

        public IObservable<ViewModelResultModel> Connect()
        {
            // The current view model is captured now; if navigation happens before subscribing,
            // this follows that old view model, which may then be on the stack.
            return Connect(m_pageHost.CurrentViewModel);
        }

        private void InternalPush(ExtendedReactiveObject viewModel, ISubject<ViewModelResultModel>? subject)
        {
            if (subject == null) subject = new Subject<ViewModelResultModel>();
            ViewModelStackEntry stackEntry = new ViewModelStackEntry(viewModel, subject!);
            m_viewStack.Push(stackEntry);
        }

        /// <summary>
        /// Emits exactly one result without completing the subject, then disposes the view model.
        /// </summary>
        private void InternalEndLife(ExtendedReactiveObject viewModel, ISubject<ViewModelResultModel>? subject, ViewModelDialogResult dialogResult)
        {
            subject!.OnNext(new ViewModelResultModel { ViewModel = viewModel, DialogResult = dialogResult });
            viewModel?.Dispose();
        }

        private void InternalSetCurrent(ExtendedReactiveObject viewModel, ISubject<ViewModelResultModel>? subject)
        {
            m_pageHost.CurrentViewModel = viewModel;
            m_currentViewModelSubject = subject;
        }

        private void InternalSetCurrent(ViewModelStackEntry stackEntry)
        {
            InternalSetCurrent(stackEntry.ViewModel, stackEntry.Subject);
        }

        public TViewModel Goto<TViewModel>(Boolean pushCurrent) where TViewModel : ExtendedReactiveObject
        {
            return (TViewModel)Goto(typeof(TViewModel), pushCurrent);
        }

        public ExtendedReactiveObject Goto(Type viewModelType, Boolean pushCurrent)
        {
            m_pageHost.EnsureViewModelResource(viewModelType);

            var vm = (ExtendedReactiveObject)m_serviceProvider.GetService(viewModelType)!;
            var currentViewModel = m_pageHost.CurrentViewModel;
            // With pushCurrent false, an existing current view model is ended with None and
            // disposed instead of kept.
            if (pushCurrent && currentViewModel != null)
            {
                InternalPush(currentViewModel, m_currentViewModelSubject);
            }
            else
            {
                // When there is no current page yet, listeners get a result with a null view model.
                InternalEndLife(currentViewModel!, m_currentViewModelSubject, ViewModelDialogResult.None);
            }

            // Each new view model gets a fresh subject, so earlier subscribers never see its
            // result.
            InternalSetCurrent(vm, new Subject<ViewModelResultModel>());
            return vm;
        }

        public void Pop(ViewModelDialogResult dialogResult = ViewModelDialogResult.None)
        {
            // On an empty stack nothing changes and no result is sent.
            if (m_viewStack.TryPop(out ViewModelStackEntry? stackEntry))
            {
                var oldViewModel = m_pageHost.CurrentViewModel;
                var oldSubject = m_currentViewModelSubject;

                // The restored view model becomes current before the old one's result is sent, so
                // subscribers already see it as active.
                InternalSetCurrent(stackEntry);
                InternalEndLife(oldViewModel!, oldSubject, dialogResult);
            }
        }

        public TViewModel Pop<TViewModel>(ViewModelDialogResult dialogResult = ViewModelDialogResult.None) where TViewModel : ExtendedReactiveObject
        {
            return (TViewModel)Pop(typeof(TViewModel), dialogResult);
        }

        /// <summary>
        /// Example: stack [A], current B, Pop(typeof(C), OK) pops A, Goto ends B with None and
        /// makes C current, then A is ended with OK. The dialog result goes to the popped entry,
        /// and the stack loses one entry.
        /// </summary>
        public ExtendedReactiveObject Pop(Type viewModelType, ViewModelDialogResult dialogResult = ViewModelDialogResult.None)
        {
            m_pageHost.EnsureViewModelResource(viewModelType);

            Boolean popped = m_viewStack.TryPop(out ViewModelStackEntry? stackEntry);
            var vm = Goto(viewModelType, false);
            if (popped)
            {
                InternalEndLife(stackEntry!.ViewModel, stackEntry.Subject, dialogResult);
            }

            return vm!;
        }

        public bool IsActive(object viewModel)
        {
            // Reference identity, not Equals, decides whether a view model is active.
            return ReferenceEquals(m_pageHost.CurrentViewModel, viewModel);
        }
    }
}
