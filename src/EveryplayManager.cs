/*
 * Wraps the Everyplay recording SDK behind IEveryplayBehaviour and mirrors its state in local
 * flags. Start registers this component in Program.everyplayBehaviour and subscribes to SDK
 * events. The event handlers set the recording and upload flags, so StartRecording and
 * StopRecording only forward to the SDK and the state changes when the callback arrives. Pause
 * state is tracked by the pause and resume calls themselves.
 */
using Kingdoms;
using Kingdoms.Unity.Game;
using UnityEngine;

public class EveryplayManager
	: MonoBehaviour, IEveryplayBehaviour
{
	private bool m_isRecording = false;
	private bool m_isRecordingFinished = false;
	private bool m_isPaused = false;
	private bool m_isUploading = false;
	private bool m_isUploadingComplete = false;
	private string m_lastUploadedVideo = null;

	/// <summary>
	/// True when recording starts while an upload runs, which stops the next upload-complete
	/// callback from updating the upload state.
	/// </summary>
	private bool hasRecordedDuringUpload = false;

	public bool IsDisabled { get { return Program.mySettings.DisableEveryplay; } }
	public bool IsSupported { get { return Everyplay.IsSupported(); } }
	public bool IsRecording { get { return m_isRecording; } }
	public bool IsRecordingFinished { get { return m_isRecordingFinished; } }
	public bool IsRecordingSupported { get { return Everyplay.IsRecordingSupported(); } }
	public bool IsPaused { get { return m_isPaused; } }
	public bool IsUploading { get { return m_isUploading; } }
	public bool IsUploadingComplete { get { return m_isUploadingComplete; } }
	public string LastUploadedVideoID { get { return m_lastUploadedVideo; } }

	#region Unity Methods

	private void Start()
	{
		Program.everyplayBehaviour = this;
		Everyplay.UploadDidStart += OnUploadDidStart;
		Everyplay.UploadDidComplete += OnUploadDidComplete;
		Everyplay.RecordingStarted += OnRecordingStarted;
		Everyplay.RecordingStopped += OnRecordingStopped;
	}

	#endregion

	#region INTERFACE

	public void StartRecording()
	{
		// For example, if StartRecording is called after OnUploadDidStart, m_isUploading is true,
		// so this flag becomes true.
		hasRecordedDuringUpload = m_isUploading;
		if (!m_isRecording)
			Everyplay.StartRecording();
	}

	public void StopRecording()
	{
		// Upload flags are cleared even when no recording is active.
		m_isUploading = false;
		m_isUploadingComplete = false;
		if (m_isRecording)
			Everyplay.StopRecording();
	}

	public void ResumeRecording()
	{
		if (m_isPaused)
		{
			Everyplay.ResumeRecording();
			// Clearing the flag here lets PauseRecording pause again later.
			m_isPaused = false;
		}
	}

	public void PauseRecording()
	{
		if (!m_isPaused)
		{
			Everyplay.PauseRecording();
			m_isPaused = true;
		}
	}

	public void ShowEveryplayService()
	{
		Everyplay.Show();
	}

	public void TakeThumbnail()
	{
		if (m_isRecording)
		{
			Everyplay.TakeThumbnail();
		}
	}

	public void ShareRecording()
	{
		if (m_isRecordingFinished)
		{
			Everyplay.ShowSharingModal();
		}
	}

	public void WatchRecordedVideo()
	{
		if (m_isRecordingFinished)
		{
			Everyplay.PlayLastRecording();
		}
	}

	public void AddMetaData(string key, object value)
	{
		Everyplay.SetMetadata(key, value);
	}

	private const string BASE_VIDEO_URL = "https://api.everyplay.com/videos/";
	public void PlayVideo(string videoID)
	{
		// Null or empty IDs show an alert instead; any other ID is appended to the base URL.
		if (!string.IsNullOrEmpty(videoID))
			Everyplay.PlayVideoWithURL(BASE_VIDEO_URL + videoID);
		else
			InterfaceMgr.Instance.showAlert("Invalid videoID");
	}

	#endregion

	private void OnUploadDidStart(int videoID)
	{
		hasRecordedDuringUpload = false;
		m_isUploading = true;
		m_isUploadingComplete = false;
		m_lastUploadedVideo = videoID.ToString();
	}

	private void OnUploadDidComplete(int videoID)
	{
		// The upload state and ID are updated only if no recording is running and none started
		// since the upload began.
		if (!m_isRecording && !hasRecordedDuringUpload)
		{
			m_isUploading = false;
			m_isUploadingComplete = true;
			m_lastUploadedVideo = videoID.ToString();
		}
		// The alert is shown on every completion, even when the state above is left unchanged.
		InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_Z_BattleReplayUpload", "The replay of the battle has been uploaded."), 3f);
	}

	private void OnRecordingStarted()
	{
		m_isRecording = true;
		m_isRecordingFinished = false;
		m_isPaused = false;
	}
	private void OnRecordingStopped()
	{
		m_isRecording = false;
		// A finished recording enables ShareRecording and WatchRecordedVideo.
		m_isRecordingFinished = true;
	}
}
