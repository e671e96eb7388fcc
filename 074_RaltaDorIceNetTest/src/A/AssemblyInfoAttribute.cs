/*
 * Empty attribute class whose constructor accepts a string and discards it.
 */
namespace A {
    class AssemblyInfoAttribute : System.Attribute {
        public AssemblyInfoAttribute (string str) { }
    }
}
