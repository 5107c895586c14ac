using System.Reflection;
using Talrora.Patterns.ArgumentChecking;

namespace Talrora
{
    public static class CopyFromExtensions
    {
        /// <summary>
        /// Copies every public writable instance property from source onto target by matching name,
        /// then returns target so calls can be chained.
        /// </summary>
        public static T CopyFrom<T>(this T target, T source) where T:class
        {
            Guard.ArgumentNotDefaultValue(target, nameof(target));
            Guard.ArgumentNotDefaultValue(source, nameof(source));

            // Properties come from the runtime type of target, so a derived instance copies its
            // extra properties too, looked up by name on source; those source lacks keep their value.
            foreach (var targetProperty in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.SetField | BindingFlags.SetProperty | BindingFlags.Public))
            {
                var sourceProperty = source.GetType().GetProperty(targetProperty.Name);

                if ( targetProperty.CanWrite && sourceProperty != null)
                    targetProperty.SetValue(target, sourceProperty.GetValue(source,null),null);
                    
            }

            return target;
        }
    }
}
