namespace Evravel.ViewUtils
{
    public enum DmrViewType
    {
        PlayTo = 0,
        PlayList
    }

    //DMRController view state enum.
    public enum DmrViewState
    {
        Ready = 0,
        Playing,
        Active,
        PlayList
    }

    //repeat play type enum.
    public enum RepeatPlayState
    {
        Normal = 0,//repeat play off mode
        One,//repeat one content 
        All//repeat playing all contents
    }

    //play / pause button state enum.
    public enum PlayPauseState
    {
        Play=0,
        Pause
    }
}
