// Stand-in for Behavior Designer (Opsive) Behavior, BehaviorTree and ExternalBehavior: a tree of tasks run each Update, with named shared variables.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Holds the tree's variables by name and runs its root task: EnableBehavior calls every task's
    /// OnAwake, then each Update runs the root (OnStart when a task starts, OnUpdate each tick)
    /// until it ends; DisableBehavior stops it.
    /// </summary>
    public abstract class Behavior : MonoBehaviour
    {
        readonly Dictionary<string, SharedVariable> m_variables = new Dictionary<string, SharedVariable>();
        ExternalBehavior m_externalBehavior;
        Task m_rootTask;
        [NonSerialized]
        bool m_executing;

        /// <summary>The tree to run (no asset format here: code builds it). Setting it stops the tree.</summary>
        public Task RootTask
        {
            get { return m_rootTask; }
            set
            {
                DisableBehavior();
                m_rootTask = value;
            }
        }

        /// <summary>When set, a finished tree starts again on the next Update.</summary>
        public bool RestartWhenComplete { get; set; }

        /// <summary>Setting it stops the tree and lets the external behavior build this tree's tasks and variables.</summary>
        public ExternalBehavior ExternalBehavior
        {
            get { return m_externalBehavior; }
            set
            {
                RootTask = null;
                m_externalBehavior = value;
                if (value != null && value.Build != null) value.Build(this);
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

        /// <summary>Changes the value of the existing variable object of that name.</summary>
        public void SetVariableValue(string name, object value)
        {
            SharedVariable variable = GetVariable(name);
            if (variable != null) variable.SetValue(value);
            else Debug.LogError("No variable exists with name " + name);
        }

        public void EnableBehavior()
        {
            if (m_executing || m_rootTask == null) return;
            m_rootTask.Awake(this);
            m_executing = true;
        }

        public void DisableBehavior()
        {
            if (!m_executing) return;
            m_executing = false;
            m_rootTask.Stop();
        }

        protected void Update()
        {
            if (!m_executing) return;
            TaskStatus status = m_rootTask.Run();
            if (status != TaskStatus.Running && !RestartWhenComplete) m_executing = false;
        }

        /// <summary>
        /// Gives the task's serialized (public or [SerializeField]) SharedVariable fields this tree's
        /// variable of the same name (the variable's own Name if it has one, else the field's);
        /// a field left null gets a fresh variable, as a deserialized task would.
        /// </summary>
        internal void BindSharedFields(Task task)
        {
            for (Type type = task.GetType(); type != typeof(Task); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(SharedVariable).IsAssignableFrom(field.FieldType)) continue;
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
                    SharedVariable current = (SharedVariable)field.GetValue(task);
                    string name = current != null && !string.IsNullOrEmpty(current.Name) ? current.Name : field.Name;
                    SharedVariable shared = GetVariable(name);
                    if (shared != null && field.FieldType.IsInstanceOfType(shared)) field.SetValue(task, shared);
                    else if (current == null && !field.FieldType.IsAbstract) field.SetValue(task, Activator.CreateInstance(field.FieldType));
                }
            }
        }
    }

    public class BehaviorTree : Behavior
    {
    }

    /// <summary>A tree shared by many BehaviorTrees: Build gives each tree its own tasks (RootTask) and variables.</summary>
    public class ExternalBehavior
    {
        public System.Action<Behavior> Build;
    }
}
