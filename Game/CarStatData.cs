/*
 * Holds the per-grade stat arrays of one CarStats row: the stat grade plus speed, cornering, gear
 * and gold bases, each read from a '/'-separated string. Init and Update both run the base entity
 * handling and then setDatas, which rebuilds only the arrays whose keys are in the JSON. The
 * GetBase* lookups map a grade index to a value, and the GetMaxBase* lookups return the last entry
 * of an array.
 */
using System.Globalization;

public class CarStatData : RHEntity
{
    #region PropertyDeclaration
    /// <summary>
    /// Filled from the same '/'-separated format as the float arrays, but parsed as integers.
    /// </summary>
    public int[] StatGrade { get; protected set; }
    public float[] BaseSpeed { get; protected set; }
    public float[] BaseCornering { get; protected set; }
    public float[] BaseGear { get; protected set; }
    public float[] BaseGold { get; protected set; }
    #endregion

    #region Method
    public CarStatData(JSONObject data = null) : base(null)
    {
        Init(data);
    }

    public float GetBaseSpeed(int grade)
    {
        // The grade is used as an array index; any grade outside 0..Length-1, including a negative
        // one, gives 0 instead of throwing.
        return -1 < grade && grade < BaseSpeed.Length ? BaseSpeed[grade] : 0;
    }

    public float GetMaxBaseSpeed()
    {
        // Returns the last entry and expects the array to be loaded and non-empty; with values
        // "10/20/35" it returns 35.
        return BaseSpeed[BaseSpeed.Length - 1];
    }

    public float GetBaseCornering(int grade)
    {
        return -1 < grade && grade < BaseCornering.Length ? BaseCornering[grade] : 0;
    }

    public float GetMaxBaseCornering()
    {
        return BaseCornering[BaseCornering.Length - 1];
    }

    public float GetBaseGear(int grade)
    {
        return -1 < grade && grade < BaseGear.Length ? BaseGear[grade] : 0;
    }

    public float GetMaxBaseGear()
    {
        return BaseGear[BaseGear.Length - 1];
    }

    public float GetBaseGold(int grade)
    {
        return -1 < grade && grade < BaseGold.Length ? BaseGold[grade] : 0;
    }

    public float GetMaxBaseGold()
    {
        return BaseGold[BaseGold.Length - 1];
    }
    #endregion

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

    void setDatas(JSONObject data)
    {
        // A key missing from the JSON leaves the existing array unchanged, so Update can refresh
        // some stats and keep the rest.
        if (data.Get("StatGrade") != null)
        {
            string[] s = data.GetString("StatGrade").Split('/');
            StatGrade = new int[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                int j = 0;
                // Entries that fail to parse are stored as 0, so "1/x/3" gives {1, 0, 3}.
                int.TryParse(s[i], out j);
                StatGrade[i] = j;
            }
        }

        if (data.Get("BaseSpeed") != null)
        {
            string[] s = data.GetString("BaseSpeed").Split('/');
            BaseSpeed = new float[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                float j = 0;
                // Invariant culture with AllowThousands reads "1,200.5" as 1200.5 on any device
                // locale; the comma is a thousands separator and never a decimal point.
                float.TryParse(s[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out j);
                BaseSpeed[i] = j;
            }
        }

        if (data.Get("BaseCornering") != null)
        {
            string[] s = data.GetString("BaseCornering").Split('/');
            BaseCornering = new float[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                float j = 0;
                float.TryParse(s[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out j);
                BaseCornering[i] = j;
            }
        }

        if (data.Get("BaseGear") != null)
        {
            string[] s = data.GetString("BaseGear").Split('/');
            BaseGear = new float[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                float j = 0;
                float.TryParse(s[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out j);
                BaseGear[i] = j;
            }
        }

        if (data.Get("BaseGold") != null)
        {
            string[] s = data.GetString("BaseGold").Split('/');
            BaseGold = new float[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                float j = 0;
                float.TryParse(s[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out j);
                BaseGold[i] = j;
            }
        }
    }
}
