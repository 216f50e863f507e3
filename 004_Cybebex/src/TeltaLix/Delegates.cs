/*
 * Declares callbacks for a returned user string, debug orientation readings with a timestamp, the
 * end of a session view, and refreshing map markers.
 */
using System;

namespace TeltaLix
{
    public delegate void GetUserStringCallback(string value);

    public delegate void OrientationMovementCallbackDebug(float x, float y, float z, DateTime ts);

    public delegate void SessionViewEnded();

    public delegate void UpdateMapMarkers();
}
