/// <summary>
/// Creation of the character on the first start, in place of the backstage.
/// </summary>
public class Panel_CharacterCustomization : Panel_CustomizationBase
{
}
