namespace Kingdoms
{
	/// <summary>
	/// Music, ambience and effect switching on top of the audio engine. Tracks are named by sound
	/// tags, which the audio config (Resources SFX/audio) maps to files.
	/// </summary>
	public static class Sound
	{
		/// <summary>
		/// Tracks played one after another, from the start again after the last. The audio engine
		/// calls advance when a track has ended.
		/// </summary>
		public class PlayList
		{
			private string[] tags;
			private int current = -1;

			public PlayList(params string[] tags)
			{
				this.tags = tags;
			}

			public void advance()
			{
				current = (current + 1) % tags.Length;
				playTag(tags[current], Audio.MP3_MUSIC);
			}
		}

		private static PlayList gameMusic;
		private static PlayList battleMusic;
		private static PlayList currentPlayList;
		private static int currentEnvironmental = -1;

		private static Audio engine
		{
			get { return GameEngine.Instance.AudioEngine; }
		}

		private static void playTag(string tag, int channel)
		{
			string filename = engine.getFilenameFromTag(tag);
			if (filename.Length > 0)
			{
				engine.playMp3(filename, engine.getVolumeFromTag(tag), channel);
			}
		}

		public static void createPlayLists()
		{
			gameMusic = new PlayList("music_game_1", "music_game_2", "music_game_3");
			battleMusic = new PlayList("music_battle");
		}

		private static void playList(PlayList list)
		{
			currentPlayList = list;
			engine.PassPlaylist(list);
			if (Program.mySettings.Music)
			{
				list.advance();
			}
		}

		public static void playMusic()
		{
			playList(gameMusic);
		}

		public static void playBattleMusic()
		{
			playList(battleMusic);
		}

		public static void stopMusic()
		{
			currentPlayList = null;
			engine.stopMp3(Audio.MP3_MUSIC);
		}

		public static void playBattleEndVictoryMusic()
		{
			playOnce("music_battle_victory");
		}

		public static void playBattleEndDefeatMusic()
		{
			playOnce("music_battle_defeat");
		}

		private static void playOnce(string tag)
		{
			string filename = engine.getFilenameFromTag(tag);
			if (filename.Length > 0 && Program.mySettings.Music)
			{
				engine.playMp3Once(filename, engine.getVolumeFromTag(tag), Audio.MP3_MUSIC);
			}
		}

		/// <summary>
		/// Plays the ambience with the given number. A looping ambience becomes the current one and
		/// is not restarted while it is current, unless restart is set; a one-off sound (loop false)
		/// leaves no current ambience, so the next call plays again.
		/// </summary>
		public static void playVillageEnvironmental(int id, bool loop = true, bool restart = false)
		{
			if (id == currentEnvironmental && !restart)
			{
				return;
			}
			currentEnvironmental = loop ? id : -1;
			playTag("environmental_" + id, Audio.MP3_ENVIRONMENT);
		}

		public static void stopVillageEnvironmental()
		{
			currentEnvironmental = -1;
			engine.stopMp3(Audio.MP3_ENVIRONMENT);
		}

		public static void playDelayedInterfaceSound(string tag, int delayMilliseconds)
		{
			engine.playDelayedMp3(tag, delayMilliseconds);
		}

		public static void setMusicState(bool state)
		{
			if (!state)
			{
				engine.stopMp3(Audio.MP3_MUSIC);
			}
			else if (currentPlayList != null && !engine.isMP3Playing(Audio.MP3_MUSIC))
			{
				currentPlayList.advance();
			}
		}

		public static void setSFXState(bool state)
		{
			if (!state)
			{
				engine.Stop(string.Empty);
			}
		}

		public static void setBattleSFXState(bool state)
		{
			if (!state)
			{
				engine.stopMp3(Audio.MP3_SFX);
			}
		}

		public static void setEnvironmentalState(bool state)
		{
			if (!state)
			{
				engine.stopMp3(Audio.MP3_ENVIRONMENT);
			}
			else if (currentEnvironmental >= 0 && !engine.isMP3Playing(Audio.MP3_ENVIRONMENT))
			{
				playTag("environmental_" + currentEnvironmental, Audio.MP3_ENVIRONMENT);
			}
		}
	}
}
