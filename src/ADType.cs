/// <summary>
/// Advert providers, by the id of their entry in AdManager.m_videos.
/// </summary>
public enum ADType
{
    GDTAD = 3, // App推广, rewarded at half
}
