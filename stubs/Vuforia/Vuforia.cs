// Stand-in for the Vuforia AR library: a trackable whose status the host sets (the phone's camera
// sees or loses the marker), the abstract bases of src/Vuforia/, and the camera device's state
// (printed, as the phone would show it: the direction it starts with, the focus mode it is set to).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

        /// <summary>The host's side: the camera sees (TRACKED) or loses (NOT_FOUND) the marker.</summary>
        public void SetStatus(Status status)
        {
            Status previous = CurrentStatus;
            CurrentStatus = status;
            foreach (ITrackableEventHandler handler in handlers.ToArray()) handler.OnTrackableStateChanged(previous, status);
        }
    }

    public class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
    public class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public class CloudRecoAbstractBehaviour : MonoBehaviour { }

    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO }

        public static CameraDevice Instance = new CameraDevice();
        public bool Initialized { get; private set; }
        public bool Started { get; private set; }
        public CameraDirection Direction { get; private set; }
        public FocusMode Focus { get; private set; }

        public bool Init(CameraDirection direction)
        {
            if (Initialized) return false;
            Initialized = true;
            Direction = direction;
            return true;
        }
        public bool Deinit()
        {
            if (!Initialized || Started) return false;
            Initialized = false;
            return true;
        }
        public bool Start()
        {
            if (!Initialized || Started) return false;
            Started = true;
            Console.WriteLine("camera started: " + Direction);
            return true;
        }
        public bool Stop()
        {
            if (!Started) return false;
            Started = false;
            return true;
        }
        /// <summary>No focus mode can be set before the camera is started.</summary>
        public bool SetFocusMode(FocusMode mode)
        {
            if (!Started) return false;
            Focus = mode;
            Console.WriteLine("camera focus: " + mode);
            return true;
        }
    }
}
