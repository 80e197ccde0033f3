/// <summary>
/// Possible outcomes of a dialog, each with a fixed integer value from 0 to 5.
/// </summary>
public enum MNDialogResult
    {
		YES = 0,
		NO = 1,
        RATED = 2,
        REMIND = 3,
        DECLINED = 4,
        CLOSED = 5
    }
