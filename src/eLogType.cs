/// <summary>
/// The three levels a log message can have: default, warning and error.
/// </summary>
public enum eLogType
{
    TYPE_DEFAULT,
    TYPE_WARNING,
    TYPE_ERROR
}
