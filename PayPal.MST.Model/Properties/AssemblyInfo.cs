using System.Data.Objects.DataClasses;

// The entity classes are mapped by their Edm attributes; the context loads them from this assembly.
[assembly: EdmSchema]
