/*
 * Declares an InitializationBehaviour subclass that adds no members or behavior.
 */
using UnityEngine;
using CsvHelper;
using TordeRel;
using GundalfProtoBuf;
using MathExt;

public class RoundedRectangle : InitializationBehaviour {}
