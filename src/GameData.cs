/*
 * A serializable holder of one colour, kept in GameManager's static data.
 */
using System;
using UnityEngine;

[Serializable]
public class GameData
{
    public Color bigShipCannonColor;
}
