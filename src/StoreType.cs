/// <summary>
/// Store targets numbered 0 to 4, with Other last.
/// </summary>
public enum StoreType {Google = 0,AMZ = 1,IOS = 2,Appota = 3,Other = 4}
