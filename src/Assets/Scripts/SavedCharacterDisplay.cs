/*
 * Holds one character's looks as indexes into the sprite and colour arrays given at construction,
 * plus item ids where -1 means nothing worn. Construction rolls random looks. generatePlayer
 * unlocks the character and strips its items, the change methods step an index with wrap-around,
 * and getSprite turns a part number into the sprite to draw.
 */
using UnityEngine;

public class SavedCharacterDisplay
{
    public bool locked = true;
    public bool alive = true;
    public string characterName = "N/A";
    public int hairID, bodyID, beardID, hairColorID, eyeColorID;
    public int weaponID = -1, armorID = -1, helmetID = -1, shieldID = -1;
    public bool hidesHair;

    Sprite[] beards, hairs, bodies, helmets, weapons, shields, armors;
    Sprite eye, eyeBrow;
    Color[] hairColors, eyeColors;

    public SavedCharacterDisplay(Sprite[] beards, Sprite[] hairs, Sprite[] bodies, Sprite eye, Sprite eyeBrow, Sprite[] helmets, Sprite[] weapons, Sprite[] shields, Sprite[] armors, Color[] hairColors, Color[] eyeColors)
    {
        this.beards = beards;
        this.hairs = hairs;
        this.bodies = bodies;
        this.eye = eye;
        this.eyeBrow = eyeBrow;
        this.helmets = helmets;
        this.weapons = weapons;
        this.shields = shields;
        this.armors = armors;
        this.hairColors = hairColors;
        this.eyeColors = eyeColors;
        generateRandomChar();
    }

    public void generatePlayer()
    {
        locked = false;
        resetItems();
    }

    // a fresh opponent: locked and alive, with new looks
    public void generateRandomChar()
    {
        // Item ids are left as they were; only resetItems clears them.
        locked = alive = true;
        // Random.Range with ints excludes its upper bound, so each id lands in 0 to Length-1.
        bodyID = Random.Range(0, bodies.Length);
        beardID = Random.Range(0, beards.Length);
        hairID = Random.Range(0, hairs.Length);
        hairColorID = Random.Range(0, hairColors.Length);
        eyeColorID = Random.Range(0, eyeColors.Length);
    }

    public void resetItems()
    {
        weaponID = armorID = helmetID = shieldID = -1;
        hidesHair = false;
    }

    // id steps through the choices: 1 the next, -1 the previous
    public void changeBody(int id) { bodyID = step(bodyID, id, bodies.Length); }
    public void changeBeard(int id) { beardID = step(beardID, id, beards.Length); }
    public void changeHair(int id) { hairID = step(hairID, id, hairs.Length); }
    public void changeHairColor(int id) { hairColorID = step(hairColorID, id, hairColors.Length); }
    public void changeEyes(int id) { eyeColorID = step(eyeColorID, id, eyeColors.Length); }

    int step(int current, int by, int count)
    {
        // C#'s % keeps the sign of the dividend, which is why count is added back. With 5 bodies,
        // stepping back from 0 gives (-1 % 5 + 5) % 5 = 4, and stepping on from 4 gives 0.
        return ((current + by) % count + count) % count;
    }

    // spriteIds: weapon, helmet, shield, armour (rings may follow and are not drawn), -1 for none
    public void updateEquipment(int[] spriteIds, bool hidesHair)
    {
        // Only the first four entries are read, so the array needs at least four.
        weaponID = spriteIds[0];
        helmetID = spriteIds[1];
        shieldID = spriteIds[2];
        armorID = spriteIds[3];
        this.hidesHair = hidesHair;
    }

    // parts: 0 body, 1 eyes, 2 eyebrows, 3 hair, 4 armour, 5 beard, 6 helmet, 7 weapon, 8 shield
    public Sprite getSprite(int part)
    {
        switch (part)
        {
            case 0: return bodies[bodyID];
            case 1: return eye;
            case 2: return eyeBrow;
            case 3: return hairs[hairID];
            case 4: return pick(armors, armorID);
            case 5: return beards[beardID];
            case 6: return pick(helmets, helmetID);
            case 7: return pick(weapons, weaponID);
            case 8: return pick(shields, shieldID);
        }
        // A part number outside 0 to 8 gives null.
        return null;
    }

    Sprite pick(Sprite[] sprites, int id)
    {
        // Any negative id gives null, so nothing is drawn for that slot.
        return id < 0 ? null : sprites[id];
    }

    public Color getEyeColor()
    {
        return eyeColors[eyeColorID];
    }

    public Color getHairColor()
    {
        return hairColors[hairColorID];
    }

    /// <summary>
    /// Reads any hair colour by index, independent of hairColorID.
    /// </summary>
    public Color getHairColor(int colour)
    {
        return hairColors[colour];
    }
}
