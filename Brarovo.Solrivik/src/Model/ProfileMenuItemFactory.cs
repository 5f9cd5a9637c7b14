/*
 * Builds the profile menu tree from a flat list of elements. Each element is wrapped as a node and
 * the nodes are grouped by ParentId. Nodes whose parent is the configured profileLayoutId become
 * the roots. Children are then attached recursively by matching ParentId to Id. Only the roots are
 * returned, and null input gives null.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public static class ProfileMenuItemFactory
    {
        public static IEnumerable<ProfileMenuItem> Create(IEnumerable<ProfileMenuElement> menuElements)
        {
            if (menuElements == null)
            {
                return null;
            }

            // The root id is read from the configuration's Menu, which must be a string-keyed
            // dictionary holding a boxed long under profileLayoutId.
            return CreateTree(menuElements.Select(m => new ProfileMenuItem(m)),
                              (long)((Dictionary<string, object>)ConfigurationFacade.Configuration.Menu)["profileLayoutId"]);
        }

        private static IList<ProfileMenuItem> CreateTree(IEnumerable<ProfileMenuItem> source, long rootId)
        {
            var groupByNodesBy = source.GroupBy(i => i.ParentId);

            // If no node has the root as parent, an empty list is returned.
            var parents = (groupByNodesBy.FirstOrDefault(g => g.Key == rootId) ?? Enumerable.Empty<ProfileMenuItem>()).ToList();

            if (parents.Count > 0)
            {
                var nodesByParent = groupByNodesBy
                    .Where(g => g.Key != rootId)
                    .ToDictionary(g => g.Key, g => g.ToList());

                for (var i = 0; i < parents.Count; i++)
                {
                    AddChildren(parents[i], nodesByParent);
                }
            }

            return parents;
        }

        /// <summary>
        /// A node is reached only through its parent. For example, with root id 1, node 5 (parent
        /// 1) gets node 7 (parent 5), but node 9 (parent 4) is dropped when no node has Id 4.
        /// </summary>
        private static void AddChildren(ProfileMenuItem node, IDictionary<long, List<ProfileMenuItem>> source)
        {
            if (source.ContainsKey(node.Id))
            {
                node.AddChildren(source[node.Id]);

                for (var i = 0; i < node.Children.Count; i++)
                {
                    AddChildren(node.Children[i], source);
                }
            }
        }
    }
}
