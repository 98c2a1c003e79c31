public static class FlagConstants
{
	// The country flags' sheet; its sprites are named by lower-case country codes.
	public const string FLAG_SPRITESHEET_PATH = "Flags/flags";
}
