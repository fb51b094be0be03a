/*
 * Builds an inbox message from one JSON object by reading each field by key and turning the
 * slash-separated expireTime string into a TimeSpan.
 */
using UnityEngine;
using System.Collections.Generic;

public class Message : Nullable
{
	public int id {get; protected set; }
	public List<string> texts {get; protected set; }
	public string sender {get; protected set; }
	public RewardResult RewardResult {get; protected set; }
	public System.TimeSpan expireTime { get; protected set; }
	public bool accepted {get; protected set;}
	
	public Message(JSONObject json){
		id = json.GetInt("id");
		texts = json.GetStringList("text");
		sender = json.GetString("sender");
		RewardResult = new RewardResult(json);
		string subdate        = json.GetString("expireTime");
		string[] subdateArray = subdate.Split('/');
		// Any other part count leaves expireTime at its zero default.
		if(subdateArray.Length == 4)
		{
		    int[] subtime = new int[subdateArray.Length];
		    for(int i=0; i < subdateArray.Length; i++)
		    {
		        int j=0;
		        // A part that fails to parse becomes 0, so "1/x/30/0" gives 1 day 30 minutes.
		        int.TryParse(subdateArray[i], out j);
		        subtime[i]=j;
		    }
		    expireTime= new System.TimeSpan(subtime[0],subtime[1],subtime[2],subtime[3]);
         }
		accepted = json.GetBoolean("accepted");
	}
}
