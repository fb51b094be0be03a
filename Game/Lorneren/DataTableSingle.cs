/*
 * Loads a bundled tab-separated resource the same way as DataTable.LoadLocalFile, but for tables
 * that hold one record: only the first row of the parsed list reaches InsertData.
 */
using System.Text;

using Lorneren;
using SGuard;

namespace Lorneren {
    public abstract class DataTableSingle {
        public void LoadLocalFile(string tableName, bool useEncrypt = true) {
            var path = new StringBuilder();
            path.Append(UnityEngine.Application.temporaryCachePath);
            path.Append("/Assets/");
            path.Append(tableName);
            var strPath = path.ToString();

            var json = new StringBuilder();

            var textAsset = UnityEngine.Resources.Load(tableName, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
            if( textAsset != null ) {
                json.Append("{");
                json.Append("\"" + tableName + "\" : " + JSONObject.TsvToJson(textAsset.text));
                json.Append("}");
            }

            var jData = new JSONObject(json.ToString());
            var jsonList = jData.GetJSONList(tableName);

            if(jsonList != null) {
                // Only row 0 is used, so the resource must contain at least one data row; any
                // later rows are ignored.
                this.InsertData(jsonList[0]);
            }
        }

        public abstract void InsertData(JSONObject data);
    }
}
