/// <summary>
/// Holds shared constants for a registry path and version strings, plus two static product flags
/// that can be changed.
/// </summary>
class ProductAttributes
{
    public const string sRegistrySettingLocation = @"Software\Belnelia\Bravilio Utilities\";
    public const string sProductVersion = "38.0";
    public const string ExternalVersion = "V12";
    public static bool bProductIsAUP = true;
    public static bool bProductIsECM = false;
}
