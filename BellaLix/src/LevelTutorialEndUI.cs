/*
 * End-of-level screen type for tutorials, with no members beyond LevelEndUI.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RSG;
using DG.Tweening;
using InBetween;
using UserInterface;
using MaterialUI;
using AnalyticsSystem;

namespace BellaLix
{
    public class LevelTutorialEndUI : LevelEndUI
    {
    }
}
