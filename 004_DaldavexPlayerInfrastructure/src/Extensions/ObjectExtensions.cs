/*
 * Converts a dictionary object into a string-keyed dictionary of objects whose values are only
 * strings, ints or bools, and throws InvalidOperationException for anything else.
 */
namespace Daldavex.Player.Infrastructure.Extensions
{
    public static class ObjectExtensions
    {
        public static IDictionary<string, object> ToWindowsRegistryCompatibleDictionary(this object @object)
        {
            switch (@object)
            {
                case IDictionary<string, object> dictWithObjects:
                {
                    // The dictionary is returned as is, not copied; an empty one passes because
                    // All is true when there are no values.
                    if (dictWithObjects.Values.All(objectValue => objectValue is string or int or bool))
                    {
                        return dictWithObjects;
                    }

                    throw new InvalidOperationException("Dictionary contains unsupported value types");
                }
                case IDictionary<string, string> dictWithStrings:
                    // Typed dictionaries are copied into a new Dictionary, with each value boxed
                    // as object.
                    return dictWithStrings.ToDictionary(keySelector => keySelector.Key, valueSelector => valueSelector.Value as object);
                case IDictionary<string, int> dictWithInts:
                    return dictWithInts.ToDictionary(keySelector => keySelector.Key, valueSelector => valueSelector.Value as object);
                case IDictionary<string, bool> dictWithBools:
                    return dictWithBools.ToDictionary(keySelector => keySelector.Key, valueSelector => valueSelector.Value as object);
                default:
                    // Non-dictionaries also end up here, and a null argument throws
                    // NullReferenceException from GetType.
                    throw new InvalidOperationException($"Unsupported dictionary type: {@object.GetType()}");
            }
        }
    }
}
