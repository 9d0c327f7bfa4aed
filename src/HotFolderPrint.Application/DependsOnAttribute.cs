/*
 * Repeatable class attribute listing the types whose instances SortByDependents places before the
 * marked class's instance.
 */
namespace HotFolderPrint.Application
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class DependsOnAttribute : Attribute
    {
        public Type[] Dependents { get; }

        public DependsOnAttribute(params Type[] dependents)
        {
            Dependents = dependents;
        }
    }
}
