// A gladiator's figure as the scenes hold it: a CharacterBuilder over the nine parts it draws.
using UnityEngine;
using UnityEngine.UI;

public static class CharacterParts
{
    // In SavedCharacterDisplay.getSprite's order.
    static readonly string[] parts = { "Body", "Eyes", "Eyebrows", "Hair", "Armor", "Beard", "Helmet", "Weapon", "Shield" };

    public static CharacterBuilder Build(string name, Transform parent, GameStatus gameStatus, bool isPlayer, bool isImage)
    {
        CharacterBuilder builder = Host.Make(name, parent, typeof(CharacterBuilder)).GetComponent<CharacterBuilder>();
        builder.gameStatus = gameStatus;
        builder.isPlayer = isPlayer;
        builder.isImage = isImage;
        foreach (string part in parts) Host.Make(part, builder.transform, isImage ? typeof(Image) : typeof(SpriteRenderer));
        return builder;
    }
}
