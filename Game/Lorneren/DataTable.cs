/*
 * Builds game data tables from tab-separated text. Each loader wraps the rows in a JSON object
 * keyed by the table name, parses it with JSONObject, takes the list under that key and passes it
 * to the subclass through InsertData. LoadFile prefers a copy in the temporary cache folder, which
 * may be Base64 text that is AES-encrypted, and falls back to the bundled resource when no cached
 * file exists. LoadLocalFile reads only the bundled resource, and LoadText takes the raw text
 * directly.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;

using Lorneren;
using SGuard;

namespace Lorneren {
    public abstract class DataTable {
        /// <summary>
        /// The cached file is appended as it is, so it must already hold a JSON object whose key
        /// equals tableName, for example {"Items" : [...]}; only the resource branch builds that
        /// wrapper from TSV. If neither source gives data, the parser receives an empty string, and
        /// InsertData is skipped when no list is found under the key.
        /// </summary>
        public void LoadFile(string tableName, bool useEncrypt = true) {
            var path = new StringBuilder();
            path.Append(UnityEngine.Application.temporaryCachePath);
            path.Append("/Assets/");
            path.Append(tableName);
            var strPath = path.ToString();

            var json = new StringBuilder();

            if(File.Exists(strPath) == false) {
                var textAsset = UnityEngine.Resources.Load(tableName, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
                if( textAsset != null ) {
                    json.Append("{");
                    json.Append("\"" + tableName + "\" : " + JSONObject.TsvToJson(textAsset.text));
                    json.Append("}");
                }
            }
            else {
                using(var inFile = File.OpenRead(strPath.ToString())) {
                    var readStream = new StreamReader(inFile, Encoding.UTF8);
                    var readValue  = readStream.ReadToEnd();
                    string data = string.Empty;

                    if(useEncrypt) {
                        byte[] decryptedData = null;
                        // Convert.FromBase64String throws if the file is not Base64. A failed
                        // decrypt leaves data empty, so no rows are inserted.
                        var ret = Aes.Decrypt(System.Convert.FromBase64String(readValue), Aes.Type.Simple, out decryptedData);
                        if(ret) {
                            data = System.Text.Encoding.UTF8.GetString(decryptedData);
                        }
                    }
                    else {
                        data = readValue;
                    }

                    json.Append(data);
                }
            }

            var jData = new JSONObject(json.ToString());
            var jsonList = jData.GetJSONList(tableName);

            if(jsonList != null) {
                this.InsertData(jsonList);
            }
        }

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
                this.InsertData(jsonList);
            }
        }

        public void LoadText(string text) {
            var json = new StringBuilder();
            // The key is fixed, so any text passed in is stored and looked up under this one table
            // name.
            var tableName = "EAAnimals";

            if(text != null) {
                json.Append("{");
                json.Append("\"" + tableName + "\" : " + JSONObject.TsvToJson(text));
                json.Append("}");
            }

            var jData = new JSONObject(json.ToString());
            var jsonList = jData.GetJSONList(tableName);

            if(jsonList != null) {
                this.InsertData(jsonList);
            }
        }

        public abstract void InsertData(List<JSONObject> datas);
    }
}
