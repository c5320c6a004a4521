/*
 * Contract for a gameplay video recorder, exposing read-only flags for its current state plus
 * calls that control recording, share or replay the result, and attach key/value metadata.
 */
namespace Kingdoms.Unity.Game
{
	public interface IEveryplayBehaviour
	{
		//handler
		bool IsDisabled
		{
			get;
		}
		
		bool IsRecording
		{
			get;
		}
		
		bool IsRecordingFinished
		{
			get;
		}
		
		bool IsRecordingSupported
		{
			get;
		}
		
		bool IsPaused
		{
			get;
		}
		
		bool IsUploading
		{
			get;
		}
		
		//method
		void StartRecording();
		void StopRecording();
		void PauseRecording();
		void ResumeRecording();
		void TakeThumbnail();
		void ShareRecording();
		void WatchRecordedVideo();
		void ShowEveryplayService();
		void AddMetaData(string key, object value);
	}
	
	
	
	
}
