/*
 * Holds a square stencil of weights centred on a cell and addressed by offsets from that centre.
 * One filler writes a reserved area whose weight falls by a fixed step per ring. The other writes
 * rings whose weights come from running products of wave factors. Both measure a ring by the
 * larger of the absolute x and y offsets, so each ring is a square outline.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Navigation;
using Apocalypse.Navigation.Core;
using Apocalypse.Services;
using UnityEngine;

using TargetNodesMap = System.Collections.Generic.Dictionary<Apocalypse.Model.NavigationNode, float>;
using TargetPotentialNodesMap = System.Collections.Generic.Dictionary<Apocalypse.Model.NavigationNode, Apocalypse.Model.PotentialField.Node>;

namespace Apocalypse.Model
{
    using Game = Apocalypse.Model.Entity;
    using Nav = Apocalypse.Navigation;

    public class PotentialField
    {
        private readonly int _size;
        private readonly float[,] _nodes;
        private readonly int _arrayCenterIndex;
        public readonly int Radius;

        public PotentialField(int fieldSize)
        {
            // fieldSize 3 gives Radius 2 and a 5 × 5 array whose centre index is 2; valid offsets
            // run from −Radius to Radius.
            Radius = fieldSize - 1;
            _size = 1 + Radius * 2;
            _nodes = new float[_size, _size];
            _arrayCenterIndex = Radius;
        }

        public float this[int x, int y] => _nodes[_arrayCenterIndex + x, _arrayCenterIndex + y];

        public void MarkReservedNodes(SquareWeightMap squareWeightMap)
        {
            // Fills the square of half-side Radius − 1 taken from the map. With centre weight 10,
            // step 3 and map radius 3, the centre gets 10, the first ring 7 and the second ring 4.
            // The map's Radius − 1 must not exceed this field's Radius.
            int weightedSideSize = squareWeightMap.Radius - 1;
            for (int fieldX = -weightedSideSize; fieldX <= weightedSideSize; fieldX++)
            {
                for (int fieldY = -weightedSideSize; fieldY <= weightedSideSize; fieldY++)
                {
                    int xDistance = fieldX > 0 ? fieldX : -fieldX;
                    int yDistance = fieldY > 0 ? fieldY : -fieldY;
                    int biggestDistance = xDistance > yDistance ? xDistance : yDistance;
                    float nodeWeightValue = squareWeightMap.WeightInCenter - squareWeightMap.ReduceWeightStep * biggestDistance;
                    _nodes[_arrayCenterIndex + fieldX, _arrayCenterIndex + fieldY] = nodeWeightValue;
                }
            }
        }

        public void SetMagneticField(MagneticField field, int startAtRadius)
        {
            int waveCount = field.Waves.Length;
            if (waveCount == 0)
            {
                return;
            }
            var fieldTerretoryWeights = new float[waveCount];
            // Ring weights are running products: InitialValue 10 with waves 0.5 and 0.5 gives 5
            // and then 2.5.
            fieldTerretoryWeights[0] = field.InitialValue * field.Waves[0];
            for (int i = 1; i < waveCount; i++)
            {
                fieldTerretoryWeights[i] = fieldTerretoryWeights[i - 1] * field.Waves[i];
            }
            int until = startAtRadius + waveCount - 1;
            for (int fieldX = -until; fieldX <= until; fieldX++)
            {
                for (int fieldY = -until; fieldY <= until; fieldY++)
                {
                    // Offsets closer than startAtRadius are left untouched. With startAtRadius 0
                    // this test never holds, so the centre gets the first ring weight.
                    bool inOccupierArea = fieldX > -startAtRadius && fieldX < startAtRadius &&
                        fieldY > -startAtRadius && fieldY < startAtRadius;
                    if (inOccupierArea)
                    {
                        continue;
                    }
                    int xDistance = fieldX > 0 ? fieldX : -fieldX;
                    int yDistance = fieldY > 0 ? fieldY : -fieldY;
                    int biggestDistance = xDistance > yDistance ? xDistance : yDistance;
                    // The ring at distance d uses weight index d − startAtRadius, so with
                    // startAtRadius 2 and two waves, rings 2 and 3 get 5 and 2.5. The outermost
                    // ring, startAtRadius + waves − 1, must fit within Radius.
                    float waveValue = fieldTerretoryWeights[biggestDistance - startAtRadius];
                    _nodes[_arrayCenterIndex + fieldX, _arrayCenterIndex + fieldY] = waveValue;
                }
            }
        }

        
        [Serializable]
        public struct MagneticField
        {
            public float InitialValue;
            public float[] Waves;
        }

        [Serializable]
        public struct SquareWeightMap
        {
            public int Radius;
            public float WeightInCenter;
            public float ReduceWeightStep;
        }

        /// <summary>
        /// PotentialFieldMarkingAlgorithm fills Sum as Cost plus the distance term.
        /// </summary>
        [Serializable]
        public struct Node
        {
            public float Cost;
            public float Sum;
        }
    }
}
