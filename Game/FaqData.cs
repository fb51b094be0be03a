/*
 * Holds one FAQ record, adding a ViewBuffObject flag parsed from JSON on both Init and Update.
 */
using UnityEngine;

public class FaqData : RHEntity
{
    // Parse
    public bool ViewBuffObject { get; protected set; }

    public FaqData( JSONObject data = null ) : base( null )
    {
        Init( data );
    }

    public override void Init( JSONObject data )
    {
        base.Init( data );

        setDatas( data );
    }

    public override void Update( JSONObject data )
    {
        base.Update( data );

        setDatas( data );
    }

    void setDatas( JSONObject data )
    {
        // The flag is true only when the field equals exactly 1.
        ViewBuffObject = (1 == data.GetInt("ViewBuffObject"));
    }
}
