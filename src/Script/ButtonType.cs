// States of a GameCategoryButton

public enum ButtonType
{
    /// <summary>
    /// Underlying values follow declaration order: Disablied 0, Activate 1, Perfect 2.
    /// </summary>
    Disablied,
    Activate,
    Perfect
}

public enum IsSelect
{
    Select,
    NotSelect
}
