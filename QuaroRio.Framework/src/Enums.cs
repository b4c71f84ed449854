namespace QuaroRio
{
    // The names are stored and sent as text (storage keys, analytics events), so they are
    // spelled as the callers use them.

    public enum CountType
    {
        session,
        pro_bad_imp,
        pro_bad_click,
        pro_fad_imp,
        pro_fad_click,
        pro_fad_finish,
        pro_rad_imp,
        pro_rad_click,
        pro_rad_finish,
        pro_song_start,
        pro_song_end,
        song_buy,
        lvl,
        iapltv,
        SKIN,
        LEVEL_MISS,
        PROGRESS_COUNT,
        SONG_COUNT
    }

    public enum TrackType
    {
        FIREBASE,
        UNITY
    }

    public enum FireEvent
    {
        TUTORIAL_START,
        TUTORIAL_FINISH
    }

    public enum SongFireEvent
    {
    }

    public enum AdsEvent
    {
        fullads_enter,
        fullads_retry,
        fullads_load,
        videoads_enter,
        videoads_retry
    }

    public enum ItemEvent
    {
    }

    public enum UserKey
    {
        session,
        screen,
        play_time,
        ab,
        bannerads_show,
        bannerads_click,
        fullads_show,
        fullads_click,
        fullads_finish,
        videoads_show,
        videoads_click,
        videoads_finish,
        song_start,
        song_end,
        cown,
        ccol,
        session_duration,
        song_buy,
        lvl,
        iapltv
    }

    public enum CurrencyIncomeType
    {
        REWARD
    }

    /// <summary>
    /// What a rewarded video grants; CONTINUE is the revive.
    /// </summary>
    public enum RewardType
    {
        CONTINUE
    }

    /// <summary>
    /// How a download is written to the cache; SPECIFIC is raw bytes, like AUDIO.
    /// </summary>
    public enum CachingType
    {
        TEXTURE,
        TEXTASSET,
        AUDIO,
        VIDEO,
        SPECIFIC
    }
}
