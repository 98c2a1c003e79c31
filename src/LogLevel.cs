/// <summary>
/// Severity for PurchaseManager._logOrSendMsg: ERROR logs as an error, INFO plainly.
/// </summary>
public enum LogLevel
{
	INFO,
	ERROR
}
