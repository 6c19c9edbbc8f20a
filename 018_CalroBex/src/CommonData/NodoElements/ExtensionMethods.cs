/*
 * Looks up child nodes in a WinForms TreeNodeCollection and returns them as Nodo. The two name
 * lookups use TreeNodeCollection.Find on direct children only, and prefix a key that starts with a
 * digit with an underscore. The third lookup compares each child's NomeReale instead.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CalroBex;

namespace CommonData.NodoElements
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns a typed node using its key
        /// </summary>
        /// <param name="value">Colelction to search</param>
        /// <param name="key">Key</param>
        /// <returns></returns>
        public static Nodo FindChildByName(this TreeNodeCollection value, string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            // For example, key "2019" is searched as "_2019", so such nodes are found only under
            // the prefixed name.
            if (char.IsNumber(key[0])) key = "_" + key;
            TreeNode[] trovati = value.Find(key, false);
            // Returns only the first match, cast to Nodo.
            if (trovati.Length != 0) return (Nodo)trovati[0];
            return null;
        }
        public static List<Nodo> FindChildsByName(this TreeNodeCollection value, string key)
        {
            List<Nodo> Lista = new List<Nodo>();
            // An empty key gives null, while no match gives an empty list.
            if (string.IsNullOrEmpty(key)) return null;
            if (char.IsNumber(key[0])) key = "_" + key;
            TreeNode[] trovati = value.Find(key, false);
            if (trovati.Length != 0)
                foreach (TreeNode n in trovati)
                    Lista.Add((Nodo)n);
            return Lista;
        }
        public static Nodo FindChildByNameReale(this TreeNodeCollection value, string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            // Casts every child to Nodo and compares NomeReale exactly, without the underscore
            // rule.
            foreach (Nodo n in value)
            {
                if (n.NomeReale == key)
                    return n;
            }
            return null;
        }






    }
}
