/*
 * Takes version data from a patch payload, imports it into a VersionInfo and saves it as the
 * stored version.
 */
using UnityEngine;
using SGuard;

namespace Lorneren {
    public class PatchManager {
        public static void CheckPatch(JSONObject data) {
            var loadVersion   = new VersionInfo();
            var insertVersion = new VersionInfo();

            loadVersion.Load();
            insertVersion.Import(data);

            insertVersion.Save();
        }
    }
}
