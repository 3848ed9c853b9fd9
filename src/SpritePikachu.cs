/*
 * Two sprite lists grouped so Unity can edit them in the Inspector.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[System.Serializable]
public class SpritePikachu
{
    public List<Sprite> lis_BGPikachu = new List<Sprite>();
    public List<Sprite> lis_SpritePikachu = new List<Sprite>();
}
