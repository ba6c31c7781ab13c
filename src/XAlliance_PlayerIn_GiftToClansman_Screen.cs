/*
 * Exposes two localized labels for the clansman gift screen, looked up on each read.
 */
using SimpleJson;

public class XAlliance_PlayerIn_GiftToClansman_Screen
{
    public string GiftForN { get { return (string)Language.listId["id218"]; } } //Подарок для {0}
    public string Win_Name { get { return (string)Language.listId["id217"]; } } //Подарок соклановцу
}
