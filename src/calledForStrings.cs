/// <summary>
/// What a rewarded video was shown for; RewardedAdsManager compares these names as strings.
/// </summary>
public enum calledForStrings
{
    reward,
    oneMorechance
}
