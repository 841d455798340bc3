/// <summary>
/// Weights of the two offerwalls that the virtual currency module picks from.
/// </summary>
[System.Serializable]
public class OfferwallInformation
{
    public int sponsorpay_weigth = 1;
    public int supersonic_weight = 1;
}
