/*
 * Three locales, of which only en_US carries a StringValue attribute.
 */
namespace PluginCore.Localization
{
    public enum LocaleVersion
    {
        [StringValue("en_US")]en_US,
        zh_TW,
        zh_CN,
    };
}
