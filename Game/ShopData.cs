/// <summary>
/// Shop entry built from a JSON row. Init and Update both copy every field through setDatas. The
/// reward pool is loaded lazily from RewardPoolTable and cached until RewardPoolID changes. Some AD
/// and Diamond entries then get their numbers adjusted, and those adjustments also write into the
/// cached pool.
/// </summary>
public class ShopData : RHEntity
{
  #region member

	public ShopMenuType type							{ get; protected set; }
	public CellType CellType 																{ get; protected set; }
	public PriceType priceType							{ get; protected set; }
  public int Price                        { get; protected set; }
  public float PriceIncreaseRate          { get; protected set; }
  //가격이 증가됐을 때의 대상 id
  public int PriceTargetID          { get; protected set; }

	public string TagText																		{ get; protected set; }
	/// <summary>
	/// Always returns the Android ID, whichever platform is running; InappIdIos is stored but not
	/// used here.
	/// </summary>
	public string InappID																		{ get { return InappIdAos; } }
	public string InappIdAos																{ get; protected set; }
	public string InappIdIos																{ get; protected set; }
	public int Index																				{ get; protected set; }
	public string IconFileName															{ get; protected set; }
  public float IconScale                  { get; protected set; }
  public int RewardPoolID                 { get; protected set; }
  // 리워드 풀 Data
  RewardPoolData m_rewardPoolData = null;
  public RewardPoolData RewardPoolData
  {
    get
    {
      // A pool is fetched only while the cache is null, so an ID with no table entry is looked up
      // again on every access.
      if ( m_rewardPoolData == null )
        m_rewardPoolData = RewardPoolTable.GetData( RewardPoolID );

      return m_rewardPoolData;
    }
  }

  public PopupType ResultPopupType        { get; protected set; }
	public int AdId																					{ get; protected set; }
	public int AdIntervalSec																{ get; protected set; }
  public string PurchasePopupDesc         { get; protected set; }
  public PurchaseLimitType PurchaseLimitType { get; protected set; }
  public int PurchaseLimitValue           { get; protected set; }
	public bool Renewal																			{ get; protected set; }
  #endregion

  #region func

  /// <summary>
  /// The base class is built with null, and then this class's Init runs with the real row, which
  /// fills the fields through setDatas.
  /// </summary>
  public ShopData( JSONObject data = null )
    : base( null )
  {
    Init( data );
  }
  
	public override void Init(JSONObject data)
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
    type = Util.Parse<ShopMenuType>(data.GetString("Type"));
		CellType = Util.Parse<CellType>( data.GetString( "CellType" ));
		priceType = Util.Parse<PriceType>(data.GetString("PriceType"));
    Price = data.GetInt( "Price" );
    PriceIncreaseRate = data.GetFloat( "PriceIncreaseRate" );
    PriceTargetID = data.GetInt( "PriceTargetID" );
		Index = data.GetInt("Index");
		TagText = data.GetString("TagText").Replace("\"", string.Empty);
		InappIdAos = data.GetString("InappIdAos");
		InappIdIos = data.GetString("InappIdIos");
		IconFileName = data.GetString( "IconFileName" );
    // The old ID is compared before it is overwritten so that a changed pool ID drops the cached
    // pool. For example, if the ID goes from 5 to 7, the next RewardPoolData access loads pool 7
    // instead of returning pool 5.
    if ( RewardPoolID != data.GetInt( "RewardPoolID" ) )
      m_rewardPoolData = null;
    RewardPoolID = data.GetInt( "RewardPoolID" );
    IconScale = data.GetFloat( "IconScale" );
    AdId = data.GetInt("AdId");
    AdIntervalSec = data.GetInt( "AdIntervalSec" );
    PurchasePopupDesc = data.GetString( "PurchasePopupDesc" );
    PurchaseLimitType = Util.Parse<PurchaseLimitType>( data.GetString( "PurchaseLimitType" ) );
    PurchaseLimitValue = data.GetInt( "PurchaseLimitValue" );
    ResultPopupType = Util.Parse<PopupType>( data.GetString( "ResultPopupType" ) );
		// Only the value 1 counts as true; 0, 2 or a missing field all give false.
		Renewal = data.GetInt("Renewal") == 1;

    // This runs after all fields are set, because it reads RewardPoolData, which needs the
    // RewardPoolID assigned just above.
    if ( priceType == PriceType.AD )
    {
      // 아이템 5개 보상 배너 일경우
      if ( RewardPoolData.rewardProvideType == RewardProvideType.Normal )
      {
        // For an ad entry with AdId 2 and a Normal pool, each Diamond reward value is set to 100,
        // while Item values keep their table values. The writes go into the shared cached pool
        // object.
        if ( AdId == 2 )
        {
          for ( int i = 0; i < RewardPoolData.RewardTypes.Length; ++i )
          {
            if ( RewardPoolData.RewardTypes[ i ] == RewardType.Item )
            {
              // 고정 값으로
            }
            else if ( RewardPoolData.RewardTypes[ i ] == RewardType.Diamond )
            {
              RewardPoolData.RewardValues[ i ] = 100;
            }
          }
        }
      }
    }
    else if ( priceType == PriceType.Diamond )
    {
      // 다이아 가격이고 팀 뱃지 보상을 준다면
      bool t_bTeambadgeShop = true;
      // The entry counts as a team-badge shop only if every reward type is TeamBadge; an empty
      // type list leaves the flag true.
      for ( int i=0; i<RewardPoolData.RewardTypes.Length; ++i )
      {
        if ( RewardPoolData.RewardTypes[ i ] != RewardType.TeamBadge )
        {
          t_bTeambadgeShop = false;
          break;
        }
      }

      // A team-badge shop priced at 10 becomes 100; any other price, such as 20, is left
      // unchanged.
      if ( t_bTeambadgeShop && Price == 10 )
        Price = 100;
    }
  }

  #endregion
}
