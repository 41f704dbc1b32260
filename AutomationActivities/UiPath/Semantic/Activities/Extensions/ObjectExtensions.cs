/*
 * Decrypts an object in place by reflection. Decrypt passes the object and the resource key to
 * DecryptInternal, which replaces each public property marked Encrypted with its decrypted text
 * and then recurses into nested objects. The same instance is returned.
 */
using UiPath.UIAutomationNext.Activities.Properties;
using System.Linq;
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Services;
using System.Reflection;

namespace UiPath.Semantic.Activities.Extensions;

internal static class ObjectExtensions
{
    /// <summary>
    /// Decrypts all properties that are decorated with the Encrypted attribute
    /// </summary>
    public static T Decrypt<T>(this T value) where T : class
    {
        DecryptInternal(value, FunctionalResources.AesKey);
        return value;
    }

    private static void DecryptInternal(object toDecrypt, string encryptionKey)
    {
        if (toDecrypt == null)
        {
            return;
        }

        var properties = toDecrypt.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        // Encrypted properties are read as strings, so a value of any other type becomes null
        // before it is decrypted.
        foreach (var property in properties.Where(p => p.GetCustomAttribute<EncryptedAttribute>() != null))
        {
            var encrypted = property.GetValue(toDecrypt) as string;
            var decrypted = EncryptionManager.Decrypt(encrypted, encryptionKey);
            property.SetValue(toDecrypt, decrypted);
        }

        // Recursion covers only writable class-typed properties. Strings and arrays are skipped,
        // so objects held inside arrays are not decrypted.
        foreach (var property in properties.Where(p => p.CanWrite && p.PropertyType.IsClass && p.PropertyType != typeof(string) && !p.PropertyType.IsArray))
        {
            DecryptInternal(property.GetValue(toDecrypt), encryptionKey);
        }
    }
}
