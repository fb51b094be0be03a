/*
 * Keeps an in-memory table of installed content pieces, keyed by name, and stores it as one JSON
 * text file in the application's temporary cache folder. Load reads that file and passes the
 * parsed object to Import, which rebuilds the table from either the list under a VersionInfo key
 * or the older layout with separate entity and asset lists. Save always writes the VersionInfo
 * layout, so a record in the old layout is converted the first time it is saved. Every access to
 * the file goes through fullPath, which also creates the folder.
 */
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

namespace Lorneren
{
	public class VersionInfo
	{
        /// <summary>
        /// Keyed by each piece's name, so two pieces with the same name cannot both be held; Import
        /// adds with Dictionary.Add, which throws on a repeated name.
        /// </summary>
        public Dictionary<string, PatchInfo> patchInfos = new Dictionary<string, PatchInfo>();
        public string fullPath
        {
            // Builds temporaryCachePath + "/Assets/VersionInfo" on every read and creates the
            // Assets folder when it is absent, so callers can open or create the file without
            // preparing the directory; the file itself is not created here.
            get
            {
                StringBuilder path = new StringBuilder();
                path.Append(Application.temporaryCachePath);
                path.Append("/Assets/");

                if (!(Directory.Exists(path.ToString())))
                {
                    Directory.CreateDirectory(path.ToString());
                }

                path.Append("VersionInfo");

                return path.ToString();
            }
        }

        public void Load()
        {
            // When no file exists the table is emptied, and when one exists Import clears it
            // first, so after Load the table never keeps entries from before the call.
            if (File.Exists(fullPath))
            {
                FileInfo fi = new FileInfo(fullPath);
                if (fi != null && fi.Exists)
                {
                    string text;
                    using (var reader = fi.OpenText())
                    {
                        text = reader.ReadToEnd();
                    }
                    Debug.Log("text : " + text);
                    Import(new JSONObject(text));
                }
            }
            else
            {
                patchInfos.Clear();
            }
        }

        public void Save()
        {
            StringBuilder data = new StringBuilder();
            Dictionary<string, List<JSONObject>> dict = new Dictionary<string, List<JSONObject>>();

            // For two entries the result is {"VersionInfo":[{...},{...}]}: the first flag puts a
            // comma before every object but the first, and an empty table still yields the key
            // with an empty array.
            data.Append("{\"VersionInfo\":[");

            var first = true;
            foreach (var patchInfo in patchInfos.Values)
            {
                PatchInfo info = patchInfo;

                if (first)
                {
                    data.Append("{");
                    first = false;
                }
                else
                {
                    data.Append(",{");
                }

                data.Append("\"patchType\":\"");
                // The type is written as the enum member's name, and Import hands that same string
                // back to Util.Parse<AssetManager.AssetType>.
                data.Append(info.patchType.ToString());
                data.Append("\",");
                data.Append("\"name\":\"");
                data.Append(info.name);
                data.Append("\",");
                data.Append("\"url\":\"");
                data.Append(info.url);
                data.Append("\",");
                data.Append("\"version\":\"");
                data.Append(info.version);
                data.Append("\"}");
            }

            data.Append("]}");

            {
                if (File.Exists(fullPath))
                    File.Delete(fullPath);

                var stream = File.Open(fullPath, FileMode.Create);
                var writer = new StreamWriter(stream);

                writer.Write(data.ToString());
                writer.Close();
                stream.Close();
            }
        }

        /// <summary>
        /// Name, url and version come from the object, but the type comes from the caller, because
        /// the old layout stores no type field.
        /// </summary>
        public PatchInfo ConvertPatchInfo(AssetManager.AssetType assetType, JSONObject data)
        {
            PatchInfo pInfo = new PatchInfo
            {
                patchType = assetType,
                name = data.GetString("name"),
                url = data.GetString("url"),
                version = data.GetString("version"),
            };

            return pInfo;
        }

        // 지원할 포맷
        // 기본 기존 포맷과 new 포맷 양식을 지원해야함
        // new 포맷의 경우 {"VersionInfo":[ {patchInfo}, {patchInn} ]} 의 형태
        public void Import(JSONObject data)
        {
            PatchInfo info;
            patchInfos.Clear();

            // The presence of a VersionInfo key chooses the layout, and only one branch runs, so a
            // record holding both layouts loads only its VersionInfo list.
            if (data.Get("VersionInfo") != null)
            {
                var patchInfoList = data.GetJSONList("VersionInfo");

                if (patchInfoList != null)
                {
                    for (int i = 0; i < patchInfoList.Count; ++i)
                    {
                        info = ConvertPatchInfo(Util.Parse<AssetManager.AssetType>(patchInfoList[i].GetString("patchType")), patchInfoList[i]);
                        patchInfos.Add(info.name, info);
                        Debug.Log(info.name);
                    }
                }
            }
            else
            {
                // enitity파일 버전정보 가져오기
                var entityList = data.GetJSONList("entityVersions");

                if (entityList != null)
                {
                    for (int i = 0; i < entityList.Count; ++i)
                    {
                        // Entries under entityVersions become Table pieces and entries under
                        // assetVersions become AssetBundle pieces; both share one name key space,
                        // so a table and a bundle with the same name make the second Add throw.
                        info = ConvertPatchInfo(AssetManager.AssetType.Table, entityList[i]);
                        patchInfos.Add(info.name, info);
                    }
                }

                // assetbundle 버전정보 가져오기
                var assetbundle = data.GetJSONList("assetVersions");

                if (assetbundle != null)
                {
                    for (int i = 0; i < assetbundle.Count; ++i)
                    {
                        info = ConvertPatchInfo(AssetManager.AssetType.AssetBundle, assetbundle[i]);
                        patchInfos.Add(info.name, info);
                    }
                }
            }
        }
    }
}
