// Stands in for DOTween's Sequence: tweens played one after another on a shared timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();

        internal Sequence() : base(null, 0f) { }

        public Sequence Append(Tween t)
        {
            // Unlike DOTween, which refuses with a warning a tween that was killed or already sits
            // in a sequence, this stub appends any tween it is given.
            DOTween.Remove(t);
            t.parent = this;
            t.playing = true;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            t.seqStart = duration;
            duration += t.Span;
            children.Add(t);
            return this;
        }

        internal override void Apply(float loopPos)
        {
            foreach (Tween t in children)
            {
                if (loopPos >= t.seqStart)
                {
                    t.Goto(loopPos >= t.seqStart + t.Span ? t.Span : loopPos - t.seqStart);
                }
            }
        }

        internal override void Rewind()
        {
            // Back to the start of the timeline: the earliest tween sets its start value last.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                Tween t = children[i];
                t.pos = 0;
                t.doneLoops = 0;
                t.complete = false;
                if (t.started && !t.Gone)
                {
                    t.Apply(0);
                }
            }
        }

        internal void KillChildren()
        {
            foreach (Tween t in children)
            {
                t.DoKill(false);
            }
        }
    }
}
