/*
 * Scans an assembly for concrete types that implement a closed IViewFor<T> and registers each view
 * and its view model type in the service collection. Any type listed in registerAsSingleton
 * becomes a singleton, and every other type is transient. The two private helpers read the first
 * IViewFor<> interface of a type: one filters candidate views, the other extracts the view model
 * argument.
 */
using ReactiveUI;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class ServiceCollectionReactiveUIExtensions
    {
        public static void RegisterViews(
            this IServiceCollection services,
            System.Reflection.Assembly assembly,
            IEnumerable<Type> registerAsSingleton
            )
        {
            var viewTypes = from t in assembly.GetTypes()
                            where t.ImplementsIViewForGenericInterface() && !t.IsAbstract
                            select t;

            foreach (var viewType in viewTypes)
            {
                // Never null here, because the filter above already required a closed type
                // argument.
                var viewModelType = viewType.GetViewModelTypeForGenericInterface();

                if (registerAsSingleton.Any(t => t == viewType)) services.AddSingleton(viewType); else services.AddTransient(viewType);
                // If two views share a view model, that type is registered twice; Microsoft DI
                // resolves the last registration.
                if (registerAsSingleton.Any(t => t == viewModelType)) services.AddSingleton(viewModelType);else services.AddTransient(viewModelType);
            }
        }

        private static bool ImplementsIViewForGenericInterface(this Type toCheck)
        {
            var viewForInterface = toCheck
                .GetTypeInfo()
                .ImplementedInterfaces.FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IViewFor<>));

            // Rejects views like View<T> : IViewFor<T>, whose argument is still open and cannot be
            // constructed or resolved.
            return viewForInterface != null && viewForInterface.GetGenericArguments().Length > 0 && !viewForInterface.GetGenericArguments()[0].ContainsGenericParameters;
        }

        private static Type? GetViewModelTypeForGenericInterface(this Type toCheck)
        {
            var viewForInterface = toCheck
                .GetTypeInfo()
                .ImplementedInterfaces.FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IViewFor<>));

            if (viewForInterface != null && viewForInterface.GetGenericArguments().Length > 0)
            {
                var viewModelType = viewForInterface.GetGenericArguments()[0];
                if (!viewModelType.ContainsGenericParameters) return viewModelType;
            }

            return null;
        }
    }
}
