// Stand-in for Behavior Designer (Opsive) Task, Action, Conditional, ParentTask and the Sequence composite.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Task
    {
        internal bool m_running;

        public Behavior Owner { get; set; }

        protected GameObject gameObject { get { return Owner.gameObject; } }

        protected Transform transform { get { return Owner.transform; } }

        /// <summary>Called when the tree is enabled.</summary>
        public virtual void OnAwake() { }

        /// <summary>Called each time the task starts running.</summary>
        public virtual void OnStart() { }

        /// <summary>Called each tick while the task runs; Running keeps it running the next tick.</summary>
        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        /// <summary>The editor's reset of the task's fields; the runtime never calls it.</summary>
        public virtual void OnReset() { }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual void Awake(Behavior owner)
        {
            Owner = owner;
            owner.BindSharedFields(this);
            OnAwake();
        }

        internal virtual TaskStatus Run()
        {
            if (!m_running)
            {
                m_running = true;
                OnStart();
            }
            TaskStatus status = OnUpdate();
            if (status != TaskStatus.Running) m_running = false;
            return status;
        }

        internal virtual void Stop()
        {
            m_running = false;
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    public abstract class ParentTask : Task
    {
        List<Task> m_children = new List<Task>();

        public List<Task> Children { get { return m_children; } set { m_children = value; } }

        internal override void Awake(Behavior owner)
        {
            base.Awake(owner);
            foreach (Task child in m_children) child.Awake(owner);
        }

        internal override void Stop()
        {
            base.Stop();
            foreach (Task child in m_children) child.Stop();
        }

        int m_index;

        /// <summary>Runs the children in order within one tick until one returns stopOn (returned) or Running; allDone when all have run.</summary>
        internal TaskStatus RunChildren(TaskStatus stopOn, TaskStatus allDone)
        {
            if (!m_running)
            {
                m_running = true;
                m_index = 0;
                OnStart();
            }
            while (m_index < m_children.Count)
            {
                TaskStatus status = m_children[m_index].Run();
                if (status == TaskStatus.Running) return status;
                if (status == stopOn)
                {
                    m_running = false;
                    return status;
                }
                m_index++;
            }
            m_running = false;
            return allDone;
        }
    }

    /// <summary>Fails at the first child that fails; succeeds when every child has.</summary>
    public class Sequence : ParentTask
    {
        internal override TaskStatus Run()
        {
            return RunChildren(TaskStatus.Failure, TaskStatus.Success);
        }
    }
}
