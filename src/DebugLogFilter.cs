/// <summary>
/// Bit flags that pick log levels; All is Info, Warning and Error combined, value 7.
/// </summary>
public enum DebugLogFilter
{
    None = 0,
    Info = (1 << 0),
    Warning = (1 << 1),
    Error = (1 << 2),
    All = Info | Warning | Error,
};
