// Stand-in for the obfuscator's attribute (outside code): marks a type the obfuscator must leave unrenamed.
namespace SmartAssembly.Attributes { [System.AttributeUsage(System.AttributeTargets.All)] public sealed class DoNotObfuscateTypeAttribute : System.Attribute { } }
