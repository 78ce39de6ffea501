// Stand-in for DG.Tweening.Tween / Tweener (DOTween): one running tween with its loops and callbacks.
using System;

namespace DG.Tweening
{
    public class Tween
    {
        private readonly Action<float> _apply;
        private readonly float _duration;
        private float _elapsed;
        private int _loops = 1;
        private int _step;
        private LoopType _loopType;
        private bool _autoKill = true;
        private bool _playing = true;
        private TweenCallback _onUpdate, _onStepComplete;

        internal Tween(Action<float> apply, float duration)
        {
            _apply = apply;
            _duration = duration;
        }

        /// <summary>loops = -1 repeats forever.</summary>
        public Tween SetLoops(int loops, LoopType loopType) { _loops = loops; _loopType = loopType; return this; }
        public Tween OnUpdate(TweenCallback action) { _onUpdate = action; return this; }
        public Tween OnStepComplete(TweenCallback action) { _onStepComplete = action; return this; }
        public Tween SetAutoKill(bool autoKill) { _autoKill = autoKill; return this; }
        /// <summary>
        /// The id is ignored; DOTween keeps it so tweens can be found and killed by id.
        /// </summary>
        public Tween SetId(object id) => this;

        /// <summary>
        /// Takes no complete flag; DOTween's Kill(true) first jumps the tween to its end.
        /// </summary>
        public void Kill()
        {
            _playing = false;
            DOTween.Remove(this);
        }

        internal void Step(float dt)
        {
            if (!_playing) return;
            _elapsed += dt;
            while (_playing && _elapsed >= _duration)
            {
                _elapsed -= _duration;
                Apply(1f);
                _step++;
                _onStepComplete?.Invoke();
                if (_loops >= 0 && _step >= Math.Max(_loops, 1))
                {
                    _playing = false;
                    if (_autoKill) Kill();
                }
            }
            if (_playing) Apply(_elapsed / _duration);
        }

        // t runs 0..1 over one loop step; odd Yoyo steps run back from the end value.
        private void Apply(float t)
        {
            _apply(_loopType == LoopType.Yoyo && _step % 2 == 1 ? 1f - t : t);
            _onUpdate?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Action<float> apply, float duration) : base(apply, duration) { }
    }
}
