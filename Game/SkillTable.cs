/*
 * Loads the Skills table into a static list and finds rows by id.
 */
using System;
using System.Collections.Generic;
using Lorneren;

public class SkillTable : DataTable
{
    private const string tableName = "Skills";
	private static List<SkillData> s_datas = new List<SkillData>();
	
	public static List<SkillData> Datas { get { return s_datas; }}
	
	public void loadDatas() {
		LoadLocalFile(tableName);
	}

	public override void InsertData(List<JSONObject> datas) {
		if (datas == null) {
			return;
		}
        // Clearing first makes each load replace the list rather than add to it.
        Datas.Clear();
		for (int i=0; i<datas.Count; i++) {
			SkillData data = new SkillData(datas[i]);
			if (!Datas.Contains(data)) {
				Datas.Add(data);
			}
		}
	}
	
    public static SkillData GetData(int id)
    {
		for (int i=0; i<Datas.Count; i++) {
			if (Datas[i].id == id) {
				return Datas[i];
			}
		}
		return null;
    }
}
