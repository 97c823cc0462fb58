/// <summary>
/// The outcome of an advert or share, and the reward it is for. MAIN_REWARD gives money,
/// EXTRA_REWARD1 popularity, EXTRA_REWARD2 a full handbill stack, EXTRA_REWARD3 a stock tip;
/// NO_INTERNET, NO_AD and FAILED only show a message.
/// </summary>
public enum ADStatus
{
    MAIN_REWARD,
    EXTRA_REWARD1,
    EXTRA_REWARD2,
    EXTRA_REWARD3,
    NO_REWARD,
    NO_INTERNET,
    NO_AD,
    FAILED,
}
