namespace Veltator.Prisanix.ClientV2.Common
{
    /// <summary>
    /// The look of a CustomButton; the platform renderer picks the button style from it. The
    /// older pages and the XAML use other names for some of the looks: those are aliases.
    /// </summary>
    public enum CustomButtonType
    {
        Default = 0,
        Primary = 1,
        Secondary = 2,
        Next = 3,
        Clear = 4,
        Danger = 5,
        Green = 6,
        Orange = 7,
        Demo = 8,
        Prijava = 9,
        Registracija = 10,
        Quotation = 11,
        EditItem = 12,
        Prime = 13,
        Save = 14,
        LeftAligned = 15,
        RightAligned = 16,

        PrimeButton = Prime,
        GreenButton = Green,
        RedButton = Danger,
        DangerButton = Danger,
        PrimaryButton = Primary,
        RegistracijaButton = Registracija,
        Success = Green,
        Error = Danger,
        Alert = Danger
    }
}
