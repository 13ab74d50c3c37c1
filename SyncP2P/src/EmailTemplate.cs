/*
 * Six email template variants: English, German and Spanish, each in a FileSync and an Outlook
 * form.
 */
namespace SyncP2P
{
    /// <summary>
    /// Email template variants.
    /// </summary>
    public enum EmailTemplate
    {
        /// <summary>
        /// Values are numbered from zero in declaration order.
        /// </summary>
        EnglishFileSync,
        EnglishOutlook,
        GermanFileSync,
        GermanOutlook,
        SpanishFileSync,
        SpanishOutlook,
    }
}
