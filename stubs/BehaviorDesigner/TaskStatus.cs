// Stand-in for Behavior Designer (Opsive) TaskStatus, with the upper-case spellings some of the game's tasks use.
namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running,
        // Spellings 21 of the game's task files use; the same values.
        FAILURE = Failure,
        SUCCESS = Success,
    }
}
