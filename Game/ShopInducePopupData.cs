/// <summary>
/// Popup data carrying only a description text, set once when constructed.
/// </summary>
public class ShopInducePopupData : PopupData
{
  #region member

  public string desc { get; protected set; }

  #endregion


  #region func

  public ShopInducePopupData( string desc )
  {
    this.desc = desc;
  }

  #endregion
}
