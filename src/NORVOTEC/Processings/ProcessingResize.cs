/*
 * Fits the resizable canvas and its LocationBG to the fixed Background rect, taking 1920 as the
 * reference width. The fit runs once in the constructor and again whenever a StateChange signal
 * named RectTransformDimensionsChange arrives.
 */
using DG.Tweening;
using NORVOTEC.Signals;
using QuickEngine.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.Processings
{
    public class ProcessingResize : ProcessingBase, IReceive<SignalUIChange>, IRecieve
    {
        private bool _isInit;
        private RectTransform _mainCanvas;
        private RectTransform _bgCanvasImage;
        private RectTransform _background;


        public ProcessingResize() : base()
        {
            Debug.Log("ProcessingResize :ProcessingResize");
            _mainCanvas = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas").GetComponent<RectTransform>();
            _bgCanvasImage = ProcessingScene.Default.Get("[UI]/MasterCanvas/ResizebleCanvas/LocationBG").GetComponent<RectTransform>();
            _background = ProcessingScene.Default.Get("[UI]/MasterCanvas/Background").GetComponent<RectTransform>();
           RecalcCanvasHeight();

        }


        /// <summary>
        /// The constants assume a 1920x1080 reference layout.
        /// </summary>
        private void RecalcCanvasHeight()
        {
            float _bgWidth = _bgCanvasImage.GetWidth();
            float _bgHeight = _bgCanvasImage.GetHeight();
            float _backgroundWidth = _background.GetWidth();
            float _backgroundHeight = _background.GetHeight();
            float _mainWidth = _mainCanvas.GetWidth();
            float _mainHeight = _mainCanvas.GetHeight();
            float newW, newH;

            // When LocationBG is at least as wide as Background, the width becomes Background's
            // and the height scales with it. For example, width 1440 on a 1080-high canvas gives
            // 1440 / 1920 × 1080 = 810.
            if (_bgWidth >= _backgroundWidth)
            {
                newH = _backgroundWidth / 1920 * _mainHeight;
                newW = _backgroundWidth;

                _bgCanvasImage.SetHeight(newH);
                _bgCanvasImage.SetWidth(newW);

            }
            else
            {
                float height = 1080;
                // The height stays 1080 unless Background is shorter than LocationBG. In that case
                // LocationBG takes Background's height, and that height drives the width.
                if (_backgroundHeight < _bgHeight)
                {
                    _bgCanvasImage.SetHeight(_backgroundHeight);
                    height = _backgroundHeight;
                }

                // Width keeps the 1920 reference proportion to the chosen height; e.g. height = 1080
                // on a 1080-high canvas gives 1920.
                newW = height / _mainHeight * 1920;
                // In this branch the main canvas height is always Background's height, whichever
                // height fed the width.
                newH = _backgroundHeight;

                _bgCanvasImage.SetWidth(newW);

            }

            // The main canvas gets the size chosen by either branch; in the first branch
            // LocationBG gets the same size.
            _mainCanvas.SetHeight(newH);
            _mainCanvas.SetWidth(newW);





        }


        /// <summary>
        /// Only the StateChange tag with that exact name triggers a recompute.
        /// </summary>
        public void HandleSignal(SignalUIChange arg)
        {
            switch (arg.tag)
            {
                case SignalUIChange.Tag.StateChange:


                    if (arg.Name == "RectTransformDimensionsChange")
                    {
                        RecalcCanvasHeight();
                    }
                    break;
            }
        }





    }
}
