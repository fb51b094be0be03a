/// <summary>
/// One PvP computer opponent, read from a JSON record: nickname, car ids, stat grades, three
/// upgrade levels and a trophy value. Init and Update both run the base entity step first and then
/// setDatas, so loading and refreshing parse the same way. "CarIds" and "StatGrades" are
/// slash-separated integer lists, and any part that fails to parse becomes 0, so "3/x/7" yields {3,
/// 0, 7}. When either key is absent, that array keeps its previous value, which is null on a first
/// load.
/// </summary>
public class PvpNpcData : RHEntity
{
    public string Nickname { get; protected set; }
    public int[] CarIds { get; protected set; }
    public int[] StatGrades { get; protected set; }
    public int PartsUpgradeLevel { get; protected set; }
    public int CharacterUpgradeLevel { get; protected set; }
    public int TeamUpgradeLevel { get; protected set; }
    public int Trophy { get; protected set; }

    //=================================================================================================================
    // init and update

    public PvpNpcData(JSONObject data = null)
        : base(null)
    {
        Init(data);
    }

    public override void Init(JSONObject data)
    {
        base.Init(data);

        setDatas(data);
    }

    public override void Update(JSONObject data)
    {
        base.Update(data);
        
        setDatas(data);
    }

    private void setDatas(JSONObject data)
    {
        Nickname = data.GetString("Nickname");

        if (data.Get("CarIds") != null)
        {
            var parts = data.GetString("CarIds").Split('/');

            CarIds = new int[parts.Length];

            for (int i = 0; i < parts.Length; ++i)
            {
                int value = 0;
                int.TryParse(parts[i], out value);

                CarIds[i] = value;
            }
        }

        if (data.Get("StatGrades") != null)
        {
            var parts = data.GetString("StatGrades").Split('/');

            StatGrades = new int[parts.Length];

            for (int i = 0; i < parts.Length; ++i)
            {
                int value = 0;
                int.TryParse(parts[i], out value);

                StatGrades[i] = value;
            }
        }

        PartsUpgradeLevel = data.GetInt("PartsUpgradeLevel");
        CharacterUpgradeLevel = data.GetInt("CharacterUpgradeLevel");
        TeamUpgradeLevel = data.GetInt("TeamUpgradeLevel");
        Trophy = data.GetInt("Trophy");
    }
}
