namespace velralix
{
    /// <summary>
    /// The interface's hook manager, handed out by fgInterface.HookManager; it holds no hooks yet.
    /// </summary>
    public class HookManager
    {
    }
}
