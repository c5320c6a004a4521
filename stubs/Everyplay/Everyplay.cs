// Stand-in for the Everyplay video-recording SDK (a device plug-in): there is no recorder here, so it reports no support; recording calls only raise the SDK's events.
using System;

public static class Everyplay
{
	public delegate void UploadDidStartDelegate(int videoId);
	public delegate void UploadDidCompleteDelegate(int videoId);
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();

	public static event UploadDidStartDelegate UploadDidStart;
	public static event UploadDidCompleteDelegate UploadDidComplete;
	public static event RecordingStartedDelegate RecordingStarted;
	public static event RecordingStoppedDelegate RecordingStopped;

	public static bool IsSupported()
	{
		return false;
	}

	public static bool IsRecordingSupported()
	{
		return false;
	}

	public static void StartRecording()
	{
		if (RecordingStarted != null)
		{
			RecordingStarted();
		}
	}

	public static void StopRecording()
	{
		if (RecordingStopped != null)
		{
			RecordingStopped();
		}
	}

	public static void PauseRecording()
	{
	}

	public static void ResumeRecording()
	{
	}

	public static void Show()
	{
	}

	public static void TakeThumbnail()
	{
	}

	public static void ShowSharingModal()
	{
	}

	public static void PlayLastRecording()
	{
	}

	public static void SetMetadata(string key, object value)
	{
	}

	public static void PlayVideoWithURL(string url)
	{
	}
}
