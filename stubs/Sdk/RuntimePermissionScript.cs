// Stand-in for the native plug-in SDK's RuntimePermissionScript, a service that is not rebuilt:
// it opens no system dialog and records each runtime permission request.
using System.Collections.Generic;

public class RuntimePermissionScript
{
    static RuntimePermissionScript instance;
    public static RuntimePermissionScript getInstance() { return instance ?? (instance = new RuntimePermissionScript()); }

    /// <summary>Each request as (request code, permissions), in order.</summary>
    public readonly List<KeyValuePair<int, long>> requests = new List<KeyValuePair<int, long>>();

    public void requestRuntimePermissions(int requestCode, long permissions)
    {
        requests.Add(new KeyValuePair<int, long>(requestCode, permissions));
    }
}
