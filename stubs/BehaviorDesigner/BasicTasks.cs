// Stand-in for Behavior Designer (Opsive) built-in tasks the game's trees are made of: Selector, Repeater, Inverter, ReturnSuccess, and Basic tasks (shared variables, int and float math, time, SendMessage, NavMeshAgent.SetDestination).
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>Runs its child again each tick and stays Running (repeatForever).</summary>
    public class Repeater : ParentTask
    {
        /// <summary>
        /// Decorators and Selector override Run directly: Repeater calls OnStart only on its first
        /// run, and every decorator drives just Children[0]. Leaf tasks act in OnUpdate on
        /// SharedVariable values. Both comparison tasks pass their enum's ordinal to
        /// Comparison.Result, so each Operation enum must keep LessThan through GreaterThan in that
        /// order; any ordinal above 4 counts as GreaterThan. IntOperation treats any unlisted
        /// operation as Modulo, and a zero integer2 in Divide or Modulo throws.
        /// </summary>
        internal override TaskStatus Run()
        {
            if (!m_running)
            {
                m_running = true;
                OnStart();
            }
            Children[0].Run();
            return TaskStatus.Running;
        }
    }

    /// <summary>Success and Failure of its child swapped.</summary>
    public class Inverter : ParentTask
    {
        internal override TaskStatus Run()
        {
            TaskStatus status = Children[0].Run();
            if (status == TaskStatus.Success) return TaskStatus.Failure;
            if (status == TaskStatus.Failure) return TaskStatus.Success;
            return status;
        }
    }

    /// <summary>Success whenever its child ends.</summary>
    public class ReturnSuccess : ParentTask
    {
        internal override TaskStatus Run()
        {
            TaskStatus status = Children[0].Run();
            return status == TaskStatus.Running ? status : TaskStatus.Success;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables
{
    public class CompareSharedInt : Conditional
    {
        public SharedInt variable;
        public SharedInt compareTo;

        public override TaskStatus OnUpdate()
        {
            return variable.Value == compareTo.Value ? TaskStatus.Success : TaskStatus.Failure;
        }
    }

    public class SetSharedFloat : Action
    {
        public SharedFloat targetValue;
        public SharedFloat targetVariable;

        public override TaskStatus OnUpdate()
        {
            targetVariable.Value = targetValue.Value;
            return TaskStatus.Success;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Basic.Math
{
    static class Comparison
    {
        /// <summary>order is a.CompareTo(b); operation counts LessThan … GreaterThan as both comparison tasks do.</summary>
        internal static TaskStatus Result(int order, int operation)
        {
            bool result;
            switch (operation)
            {
                case 0: result = order < 0; break;
                case 1: result = order <= 0; break;
                case 2: result = order == 0; break;
                case 3: result = order != 0; break;
                case 4: result = order >= 0; break;
                default: result = order > 0; break;
            }
            return result ? TaskStatus.Success : TaskStatus.Failure;
        }
    }

    public class IntComparison : Conditional
    {
        public enum Operation { LessThan, LessThanOrEqualTo, EqualTo, NotEqualTo, GreaterThanOrEqualTo, GreaterThan }

        public Operation operation;
        public SharedInt integer1;
        public SharedInt integer2;

        public override TaskStatus OnUpdate()
        {
            return Comparison.Result(integer1.Value.CompareTo(integer2.Value), (int)operation);
        }
    }

    public class FloatComparison : Conditional
    {
        public enum Operation { LessThan, LessThanOrEqualTo, EqualTo, NotEqualTo, GreaterThanOrEqualTo, GreaterThan }

        public Operation operation;
        public SharedFloat float1;
        public SharedFloat float2;

        public override TaskStatus OnUpdate()
        {
            return Comparison.Result(float1.Value.CompareTo(float2.Value), (int)operation);
        }
    }

    public class IntOperation : Action
    {
        public enum Operation { Add, Subtract, Multiply, Divide, Min, Max, Modulo }

        public Operation operation;
        public SharedInt integer1;
        public SharedInt integer2;
        public SharedInt storeResult;

        public override TaskStatus OnUpdate()
        {
            int a = integer1.Value, b = integer2.Value;
            switch (operation)
            {
                case Operation.Add: storeResult.Value = a + b; break;
                case Operation.Subtract: storeResult.Value = a - b; break;
                case Operation.Multiply: storeResult.Value = a * b; break;
                case Operation.Divide: storeResult.Value = a / b; break;
                case Operation.Min: storeResult.Value = Mathf.Min(a, b); break;
                case Operation.Max: storeResult.Value = Mathf.Max(a, b); break;
                default: storeResult.Value = a % b; break;
            }
            return TaskStatus.Success;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityTime
{
    public class GetTime : Action
    {
        public SharedFloat storeResult;

        public override TaskStatus OnUpdate()
        {
            storeResult.Value = Time.time;
            return TaskStatus.Success;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    /// <summary>GameObject.SendMessage on the tree's own object (targetGameObject left empty).</summary>
    public class SendMessage : Action
    {
        public SharedGameObject targetGameObject;
        public SharedString message;

        public override TaskStatus OnUpdate()
        {
            GameObject target = targetGameObject != null && targetGameObject.Value != null ? targetGameObject.Value : gameObject;
            target.SendMessage(message.Value, null, SendMessageOptions.DontRequireReceiver);
            return TaskStatus.Success;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    /// <summary>NavMeshAgent.SetDestination on the tree's own object.</summary>
    public class SetDestination : Action
    {
        public SharedVector3 destination;

        public override TaskStatus OnUpdate()
        {
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            return agent != null && agent.SetDestination(destination.Value) ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>Succeeds at the first child that succeeds; fails when every child has failed.</summary>
    public class Selector : ParentTask
    {
        internal override TaskStatus Run()
        {
            return RunChildren(TaskStatus.Success, TaskStatus.Failure);
        }
    }
}
