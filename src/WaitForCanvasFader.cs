/*
 * Suspends a coroutine until the given fader's mode returns to None, either because its fade has
 * finished or because Rewind was called.
 */
using UnityEngine;

public class WaitForCanvasFader : CustomYieldInstruction {

    CanvasFader canvasFader;

    public WaitForCanvasFader(CanvasFader canvasFader) {
        this.canvasFader = canvasFader;
    }

    public override bool keepWaiting => !(canvasFader.fadingMode == CanvasFader.FadingMode.None);

}
