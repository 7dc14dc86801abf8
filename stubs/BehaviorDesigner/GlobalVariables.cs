// Stand-in for Behavior Designer (Opsive) GlobalVariables: shared variables every tree can read.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Lazy singleton that maps names to variables; GetVariable gives null for an unknown name.
    /// </summary>
    public class GlobalVariables
    {
        static GlobalVariables s_instance;
        readonly Dictionary<string, SharedVariable> m_variables = new Dictionary<string, SharedVariable>();

        public static GlobalVariables Instance
        {
            get
            {
                if (s_instance == null) s_instance = new GlobalVariables();
                return s_instance;
            }
        }

        public SharedVariable GetVariable(string name)
        {
            SharedVariable variable;
            m_variables.TryGetValue(name, out variable);
            return variable;
        }

        public void SetVariable(string name, SharedVariable item)
        {
            item.Name = name;
            m_variables[name] = item;
        }
    }
}
