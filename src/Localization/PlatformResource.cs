/*
 * Declares an empty class; only its type carries meaning.
 */
namespace IxvoLio.Abp.Platform.Localization;

public class PlatformResource;
