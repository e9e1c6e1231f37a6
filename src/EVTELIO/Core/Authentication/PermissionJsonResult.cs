namespace EVTELIO.Core.Authentication
{
    /// <summary>
    /// JSON payload of a refused AJAX request; RequiresAuthenticationAttribute reads its type.
    /// </summary>
    public class PermissionJsonResult
    {
        public string type { get; set; }
    }
}
