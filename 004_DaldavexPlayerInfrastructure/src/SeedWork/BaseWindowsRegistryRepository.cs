/*
 * Saves the properties of an entity that carry RegistrySubKeyAttribute to one Windows registry
 * key, and rebuilds an entity from them. What is written depends on the property type: string, int
 * and bool become values on the key, with bools stored as 1 or 0; string-keyed dictionaries of
 * string, int or object become a child key holding one value per entry; generic lists and
 * collections become one JSON string value. The constructor opens or creates the key, and the
 * instance holds it until Dispose. Update writes the values and remembers the entity, and
 * SaveChangesAsync publishes that entity's domain events, clears them, then flushes the key.
 */
using System.Collections;
using System.Reflection;
using System.Text.Json;

using Daldavex.Player.Application.Exceptions;
using Daldavex.Player.Domain.SeedWork;
using Daldavex.Player.Infrastructure.Extensions;

using Mediator;

using Microsoft.Win32;

namespace Daldavex.Player.Infrastructure.SeedWork;

/// <summary>
/// Repositório para a substituição do repositório de configurações através do registro do windows.
/// </summary>
/// <typeparam name="TEntity"></typeparam>
public abstract class BaseWindowsRegistryRepository<TEntity> : ISystemRegistryRepository<TEntity>
    where TEntity : Entity
{
    private readonly IMediator _mediator;
    private readonly RegistryKey _registryKey;
    /// <summary>
    /// Set once in the constructor; every setter and SaveDictionary check it and throw
    /// InvalidOperationException when the repository was built read-only.
    /// </summary>
    private readonly bool _writable;

    protected BaseWindowsRegistryRepository(IMediator mediator, bool withElevatedPrivileges, string registryKeyPath, bool writable)
    {
        _mediator = mediator;
        _writable = writable;

        // withElevatedPrivileges picks the machine-wide hive instead of the current user's; an
        // existing key is opened first and created only if missing.
        RegistryKey? registryKey = withElevatedPrivileges
            ? (Registry.LocalMachine.OpenSubKey(registryKeyPath, writable) ?? Registry.LocalMachine.CreateSubKey(registryKeyPath, writable))
            : (Registry.CurrentUser.OpenSubKey(registryKeyPath, writable) ?? Registry.CurrentUser.CreateSubKey(registryKeyPath, writable));

        _registryKey = registryKey ?? throw new DaldavexException("INACCESSIBLE_WINDOWS_REGISTRY");
    }

    /// <summary>
    /// Holds the last entity given to Update and stays null until then; SaveChangesAsync reads its
    /// domain events.
    /// </summary>
    public Entity? Entity { get; private set; }

    public void Update(TEntity entity)
    {
        Entity = entity;

        foreach (var property in typeof(TEntity).GetProperties())
        {
            // Properties without the attribute are ignored; the value name is the attribute's Name
            // when set, otherwise the property name. A property whose type matches no branch is
            // skipped.
            if (property.GetCustomAttributes(typeof(RegistrySubKeyAttribute), false).FirstOrDefault() is RegistrySubKeyAttribute registryAttribute)
            {
                if (property.PropertyType == typeof(string))
                {
                    var value = (string?)property.GetValue(entity);
                    // A null string is replaced by the attribute's DefaultValue, so a value is
                    // written for it either way.
                    SetSubKeyValue(registryAttribute.Name ?? property.Name, value ?? (string)registryAttribute.DefaultValue);
                }
                else if (property.PropertyType == typeof(int))
                {
                    var value = (int?)property.GetValue(entity);
                    SetSubKeyValue(registryAttribute.Name ?? property.Name, value ?? (int)registryAttribute.DefaultValue);
                }
                else if (property.PropertyType == typeof(bool))
                {
                    var value = (bool?)property.GetValue(entity);
                    // Goes through the bool overload, which stores 1 or 0.
                    SetSubKeyValue(registryAttribute.Name ?? property.Name, value ?? (bool)registryAttribute.DefaultValue);
                }
                else if (IsSupportedDictionaryType(property.PropertyType))
                {
                    var value = property.GetValue(entity);

                    // A null dictionary reaches SaveDictionary as null, which removes any existing
                    // child key and writes nothing.
                    SaveDictionary(registryAttribute.Name ?? property.Name, value?.ToWindowsRegistryCompatibleDictionary());
                }
                else if (IsEnumerableType(property.PropertyType))
                {
                    var value = property.GetValue(entity);
                    // A null list is stored as an empty string, and Load turns an empty string
                    // back into null, so null survives the round trip.
                    var json = value == null ? string.Empty : JsonSerializer.Serialize(value, property.PropertyType);

                    SetSubKeyValue(registryAttribute.Name ?? property.Name, json);
                }
            }
        }
    }

    /// <summary>
    /// Only these four generic definitions match; an array or a HashSet&lt;T&gt; property is
    /// skipped by both Update and Load.
    /// </summary>
    private static bool IsEnumerableType(Type type)
    {
        if (!type.IsGenericType)
            return false;

        var genericTypeDefinition = type.GetGenericTypeDefinition();

        return genericTypeDefinition == typeof(List<>)
            || genericTypeDefinition == typeof(IEnumerable<>)
            || genericTypeDefinition == typeof(IList<>)
            || genericTypeDefinition == typeof(ICollection<>);
    }

    /// <summary>
    /// For example Dictionary&lt;string,int&gt; and IDictionary&lt;string,object&gt; pass, while
    /// Dictionary&lt;int,string&gt; or Dictionary&lt;string,bool&gt; fail.
    /// </summary>
    private static bool IsSupportedDictionaryType(Type type)
    {
        if (!type.IsGenericType)
            return false;

        var genericTypeDefinition = type.GetGenericTypeDefinition();

        if (genericTypeDefinition != typeof(Dictionary<,>) && genericTypeDefinition != typeof(IDictionary<,>))
            return false;

        var genericArguments = type.GetGenericArguments();

        if (genericArguments[0] != typeof(string))
            return false;

        return genericArguments[1] == typeof(string) || genericArguments[1] == typeof(int) || genericArguments[1] == typeof(object);
    }

    public TEntity Load()
    {
        var type = typeof(TEntity);
        // TEntity needs a public parameterless constructor; properties without the attribute keep
        // whatever that constructor gives them.
        var entity = (TEntity)Activator.CreateInstance(type)!;

        foreach (var property in type.GetProperties())
        {
            if (property.GetCustomAttributes(typeof(RegistrySubKeyAttribute), false).FirstOrDefault() is RegistrySubKeyAttribute registryAttribute)
            {
                if (property.PropertyType == typeof(string))
                {
                    var value = LoadSubKeyValue(registryAttribute.Name ?? property.Name, (string)registryAttribute.DefaultValue);
                    property.SetValue(entity, value);
                }
                else if (property.PropertyType == typeof(int))
                {
                    var value = LoadSubKeyValue(registryAttribute.Name ?? property.Name, (int)registryAttribute.DefaultValue);
                    property.SetValue(entity, value);
                }
                else if (property.PropertyType == typeof(bool))
                {
                    var value = LoadSubKeyValue(registryAttribute.Name ?? property.Name, (bool)registryAttribute.DefaultValue);
                    property.SetValue(entity, value);
                }
                else if (IsSupportedDictionaryType(property.PropertyType))
                {
                    var dictionary = LoadDictionary(registryAttribute.Name ?? property.Name, property.PropertyType);
                    property.SetValue(entity, dictionary);
                }
                else if (IsEnumerableType(property.PropertyType))
                {
                    var json = LoadSubKeyValue(registryAttribute.Name ?? property.Name, string.Empty);
                    // An empty string, which is what Update writes for a null list, yields a null
                    // property.
                    var value = string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, property.PropertyType);

                    property.SetValue(entity, value);
                }
            }
        }

        return entity;
    }

    public void Delete()
    {
        // Removes all of the key's children. The values held directly on the key are left in
        // place, and the key itself stays open for later writes.
        foreach (var subKeyName in _registryKey.GetSubKeyNames())
            _registryKey.DeleteSubKeyTree(subKeyName);
    }

    public void SetSubKeyValue(string subKey, string value)
    {
        if (!_writable)
            throw new InvalidOperationException();

        _registryKey.SetValue(subKey, value);
    }

    public void SetSubKeyValue(string subKey, int value)
    {
        if (!_writable)
            throw new InvalidOperationException();

        _registryKey.SetValue(subKey, value);
    }

    public void SetSubKeyValue(string subKey, bool value)
    {
        if (!_writable)
            throw new InvalidOperationException();

        // Stored as a DWORD; the bool loader treats only 1 as true, so a value of 2 reads back as
        // false.
        _registryKey.SetValue(subKey, value ? 1 : 0);
    }

    private void SaveDictionary(string childSubKey, IDictionary<string, object?>? dictionary)
    {
        if (!_writable)
            throw new InvalidOperationException();

        // The old child key is removed first so entries deleted from the dictionary do not linger;
        // a null or empty dictionary therefore leaves no child key at all.
        if (_registryKey.GetSubKeyNames().Contains(childSubKey))
            _registryKey.DeleteSubKeyTree(childSubKey);

        if (dictionary == null || dictionary.Count == 0)
            return;

        // The using statement closes the child handle when the method returns; the key itself
        // stays in the registry.
        using var childKey = _registryKey.OpenSubKey(childSubKey, _writable)
            ?? _registryKey.CreateSubKey(childSubKey, _writable)
                ?? throw new DaldavexException("INACCESSIBLE_WINDOWS_REGISTRY");

        // Entries whose value is not a string, int or bool, including null, are not written.
        foreach (var item in dictionary)
            switch (item.Value)
            {
                case string s: childKey.SetValue(item.Key, s); break;
                case int i: childKey.SetValue(item.Key, i); break;
                case bool b: childKey.SetValue(item.Key, b ? 1 : 0); break;
            }
    }

    public string LoadSubKeyValue(string subKey, string defaultValue)
    {
        var value = _registryKey.GetValue(subKey);

        // The stored value is cast straight to the requested type, so a DWORD read through this
        // string overload throws InvalidCastException.
        return value == null
            ? defaultValue
            : (string)value;
    }

    public int LoadSubKeyValue(string subKey, int defaultValue)
    {
        var value = _registryKey.GetValue(subKey);

        return value == null
            ? defaultValue
            : (int)value;
    }

    public bool LoadSubKeyValue(string subKey, bool defaultValue)
    {
        var value = _registryKey.GetValue(subKey);

        // For example, stored 1 gives true, while 0 or 5 give false.
        return value == null
            ? defaultValue
            : (int)value == 1;
    }

    private object LoadDictionary(string childSubKey, Type dictionaryType)
    {
        // The dictionary's value type decides how each registry value is converted below.
        var valueType = dictionaryType.GetGenericArguments()[1];
        // A Dictionary is made for an IDictionary property as well.
        var dictionary = Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(dictionaryType.GetGenericArguments()));
        // Add is looked up on the declared property type; for IDictionary<,> this finds the
        // interface method, which the Dictionary instance implements, so Invoke still works.
        var addMethod = dictionaryType.GetMethod("Add");

        using var childKey = _registryKey.OpenSubKey(childSubKey);

        // A missing child key gives an empty dictionary rather than null, which matches how
        // SaveDictionary stores an empty one.
        if (childKey == null)
            return dictionary!;

        foreach (var valueName in childKey.GetValueNames())
        {
            var value = childKey.GetValue(valueName);

            if (value == null)
                continue;

            object convertedValue;

            // For example, a bool saved as 1 comes back as the int 1 in an object or int
            // dictionary, and as "1" in a string dictionary. A value that Convert.ToInt32 cannot
            // parse throws.
            if (valueType == typeof(string))
                convertedValue = value.ToString() ?? string.Empty;
            else if (valueType == typeof(int))
                convertedValue = Convert.ToInt32(value);
            else if (valueType == typeof(object))
                convertedValue = value;
            else continue;

            addMethod?.Invoke(dictionary, new object[] { valueName, convertedValue });
        }

        return dictionary!;
    }

    public async Task SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        // Executa o domain dispatcher
        await _mediator.PublishManyAsync(Entity?.DomainEvents, cancellationToken);
        // Clearing after publishing keeps a second SaveChangesAsync from publishing the same
        // events again.
        Entity?.ClearDomainEvents();

        // Flush forces the values already written by Update out to the registry store.
        _registryKey.Flush();
    }

    public void Dispose()
    {
        // Closes the key handle; the repository cannot read or write after this.
        _registryKey.Dispose();
    }
}
