/*
 * Orders items so that each comes after the items whose runtime types its class lists in
 * DependsOnAttribute, as a depth-first topological sort. SortByDependents maps each runtime type
 * to its item and starts Visit from every item in turn. Visit first recurses into the listed
 * types, then appends the item, so for A marked [DependsOn(typeof(B))] the result is B, A. Listed
 * types with no item in the input are skipped.
 */
namespace HotFolderPrint.Application
{
    // https://stackoverflow.com/questions/1122020/topologically-sorting-an-enumerable-collection-of-type-t-by-user-specified-dep
    public static class DependsOnHelperExtensions
    {
        public static IEnumerable<TInterface> SortByDependents<TInterface>(this IEnumerable<TInterface> tasks)
        {
            var sorted = new List<TInterface>();

            if (tasks.Count() > 0)
            {
                // ToDictionary throws when two items share a runtime type, so each type may occur
                // only once.
                var taskLookup = tasks.ToDictionary(t => t.GetType());
                foreach (var task in tasks)
                {
                    Visit(task, taskLookup, sorted, new HashSet<Type>());
                }
            }

            return sorted;
        }

        private static void Visit<TInterface>(TInterface? toVisit, Dictionary<Type, TInterface> tasks, List<TInterface> sorted, HashSet<Type> visited)
        {
            if (toVisit == null)
            {
                throw new ArgumentNullException(nameof(toVisit));
            }

            var t = toVisit.GetType();

            // Stops cycles between types. Each root starts with a fresh set, so an item reached
            // again from a later root is kept out of the result only by the Contains check below.
            if (visited.Contains(t)) return;
            visited.Add(t);

            var attrs = t.GetCustomAttributes(typeof(DependsOnAttribute), true);
            var dependents = attrs
                .OfType<DependsOnAttribute>()
                .SelectMany(attr => attr.Dependents);

            if (dependents != null)
            {
                foreach (var dependent in dependents)
                {
                    if (tasks.TryGetValue(dependent, out var task))
                    {
                        Visit(task, tasks, sorted, visited);
                    }
                }
            }

            if (!sorted.Contains(toVisit))
            {
                sorted.Add(toVisit);
            }
        }
    }
}
