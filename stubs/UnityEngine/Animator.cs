// Stand-in for Unity's engine: an animator's parameters, which nothing animates.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        /// <summary>
        /// Stand-in only, for the host: the names of the bools that are set to true.
        /// </summary>
        public IEnumerable<string> boolsSet => bools.Where(pair => pair.Value).Select(pair => pair.Key);

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }
}
