/*
 * Holds scale list state as public lists of old and current scale names, numerator and denominator
 * values, plus a count and unit scale name, with no logic.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.ScaleList
{
    public class ScaleListData
    {
        public List<String> mOldScaleStrList = new List<String>();
        public List<String> mScaleStrList = new List<String>();
        public List<Double> mScaleNumList = new List<Double>();
        public List<Double> mScaleDenomList = new List<Double>();
        public int scaleCount = 0;
        public string unitScaleName;
        public ScaleListData()
        {
        }
    }
}
