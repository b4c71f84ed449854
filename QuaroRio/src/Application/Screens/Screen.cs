/*
 * Base for this game's screens: adds the shared Controller reference, and its CustomShow and
 * CustomHide return false, which subclasses replace with their own animations returning true.
 */
using QuaroRio.Entities;
using QuaroRio.Utilities;
using UnityEngine;
using DG.Tweening;

namespace QuaroRio.Application.Screens
{
    public class Screen : QuaroRio.Screens.Screen
    {
        /***********************************************************************************
        ** 
        ** Screen references
        ** 
        ***********************************************************************************/
        [Header("Screen references")]
        public Controller controller;

        public override bool CustomShow()
        {
            return false;
        }

        public override bool CustomHide()
        {
            return false;
        }
    }
}
