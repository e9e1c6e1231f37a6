namespace EVTELIO.Core.Authentication
{
    /// <summary>
    /// The signed-in account that SessionWrapper.Account keeps in the session.
    /// </summary>
    public class LogInProcess
    {
    }
}
