/*
 * Marks a property with an optional name and a default value; the parameterless constructor sets
 * the default to an empty string.
 */
using System;

namespace Daldavex.Player.Domain.SeedWork;

[AttributeUsage(AttributeTargets.Property)]
public class RegistrySubKeyAttribute : Attribute {
    public RegistrySubKeyAttribute(object defaultValue) {
        DefaultValue = defaultValue;
    }

    public RegistrySubKeyAttribute(string name, object defaultValue) {
        Name = name;
        DefaultValue = defaultValue;
    }

    public RegistrySubKeyAttribute() {
        DefaultValue = "";
    }

    public string Name { get; set; }

    public object DefaultValue { get; set; }
}
