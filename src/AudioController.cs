/*
 * Plays, stops, pauses and mutes every sound of the game from one component that holds an
 * AudioSource for each music track and each effect. Other code reaches it through static wrappers
 * that forward to the instance stored in adCtl by Awake, so any wrapper call needs a prior Awake.
 * The saved settings GlobalInf.musicFlag and GlobalInf.soundFlag gate playback twice: once in the
 * wrappers and once lazily in init on the first playSounds call. The play*MusicFlag fields record
 * which tracks were requested, so turnOnMusics can restart them. pauseSound snapshots what is
 * playing into the isMusic*Playing and drive flags, and resumeSound reads that snapshot to restart
 * the same sources.
 */
using UnityEngine;


/// <summary>
/// One AudioSource field per AudioName value; playSounds, stopSounds and pauseSound reach each
/// field only through an explicit case, so a new AudioName needs its own branch in each of them.
/// </summary>
public class AudioController : MonoBehaviour {
	public AudioSource effect_Acceleration;
	public AudioSource effect_BrakeCar;
	public AudioSource effect_BtnChooseLevel;
	public AudioSource effect_BtnGo;
	public AudioSource effect_BtnPress;
	public AudioSource effect_ChangeWheel;
	public AudioSource effect_ConsumeMoney;
	public AudioSource effect_CountNum;
	public AudioSource effect_EndUI;
	public AudioSource effect_Explosion;
	public AudioSource effect_LevelUp;
	public AudioSource effect_NewRecourd;
	public AudioSource effect_NormalDrive1;
	public AudioSource effect_NormalDrive2;
	public AudioSource effect_PaintColor;
	public AudioSource effect_PickMoney;
	public AudioSource effect_playerCarEnter;
	public AudioSource effect_rideTruck;
	public AudioSource effect_Scratch;
	public AudioSource effect_TouchAICar;
	public AudioSource effect_train;
	public AudioSource effect_Truck;
	public AudioSource effect_TruckCrashCar;
	public AudioSource effect_UnlockCar;
	public AudioSource effect_UpgradeValue;
	public AudioSource effect_Speaker;
	public AudioSource music_Beach;
	public AudioSource music_City;
	public AudioSource music_Country;
	public AudioSource music_Menu;
	public AudioSource music_Plane;
	public float goldSoundSpace = 0.1f;
	
	/// <summary>
	/// Set by init so that the saved music and sound settings are applied once, on the first
	/// playSounds call rather than on every call.
	/// </summary>
	private bool isInit;
	/// <summary>
	/// True between pauseSound and resumeSound; while set, playSounds drops every request except
	/// effect_BtnPress.
	/// </summary>
	public bool pauseFlag;
	/// <summary>
	/// Master switch checked by playSounds before anything else; stop, pause and volume calls
	/// ignore it.
	/// </summary>
	public bool isEnable = true;
	/// <summary>
	/// Remembers that the looping truck sound was started, because after Pause isPlaying reads
	/// false and resumeSound could not tell otherwise; turnOffEffects and stopSounds clear it.
	/// </summary>
	public bool truckIsPlaying = false;
	public bool trainIsPlaying = false;
	/// <summary>
	/// True unless a pause is in effect; pauseSound uses it so that a second pause without a resume
	/// does not overwrite the snapshot taken by the first.
	/// </summary>
	private bool isResume = true;
	/// <summary>
	/// Marks a track that has been requested and not stopped; stays set even when musicFlag kept
	/// the track from playing, so turnOnMusics can start it later.
	/// </summary>
	public bool playCityMusicFlag = false;
	public bool playCountryMusicFlag = false;
	public bool playBeachMusicFlag = false;
	public bool playPlaneMusicFlag = false;
	public bool playMenuMusicFlag = false;
	/// <summary>
	/// Snapshot written by pauseSound of which music sources were playing, read by resumeSound to
	/// choose which ones to restart.
	/// </summary>
	private bool isMusicMenuPlaying = false;
	private bool isMusicPlanePlaying = false;
	private bool isMusicCityPlaying = false;
	private bool isMusicCountryPlaying = false;
	private bool isMusicBeachPlaying = false;
	
	/// <summary>
	/// Instance used by every static wrapper; it holds whichever AudioController ran Awake last.
	/// </summary>
	public static AudioController adCtl; 
	
	
	/// <summary>
	/// Remembers which drive loop pauseSound interrupted, since a paused source reports isPlaying
	/// as false; resumeSound restarts the loop and clears the flag.
	/// </summary>
	public bool isPlayingDrive1 = false;
	public bool isPlayingDrive2 = false;
	
	
	
	/// <summary>
	/// Registers this instance as adCtl before any Start runs, so static calls made from other
	/// components' Start find it.
	/// </summary>
	void Awake() {
		staticInit(this);
	}
	
	
	
	/// <summary>
	/// Applies the saved on/off settings once, on the first playSounds call after isInit is false.
	/// A musicFlag of 0 pauses only the tracks whose play flag is already set, and a soundFlag of 0
	/// mutes every effect source that is assigned.
	/// </summary>
	public void init() {
		if(isInit) {
			return;
		}
		if(GlobalInf.musicFlag == 0) {
			turnOffMusic();
		}
		if(GlobalInf.soundFlag == 0) {
			turnOffEffect();
		}
		isInit = true;
	}
	
	
	
	/// <summary>
	/// Starts the source that matches soundType. Music tracks are set to loop and are started only
	/// if they are not already playing, and effects are split into loops (EndUI, both drive sounds,
	/// train, truck) and one-shots. Music returns early from its own branch, and effects share the
	/// single Play call at the end.
	/// </summary>
	public void playSounds(AudioName soundType) {
		init();
		if(!isEnable) {
			return;
		}
		AudioSource aS = null;
		// This pause check runs before the music branches, so a music request made while paused is
		// dropped and its play flag stays unchanged.
		if(pauseFlag && soundType != AudioName.effect_BtnPress) {
			return;
		}
		// Each music branch returns without touching the effect switch; the isPlaying check keeps
		// a repeated request from restarting a track that is already looping.
		if(soundType == AudioName.music_Menu) {
			if(!music_Menu.isPlaying) {
				music_Menu.loop = true;
				aS = music_Menu;
				
				// The play flag is set even when musicFlag is 0. For example, with music turned
				// off, a request for the menu track plays nothing but marks it, so a later
				// turnOnMusics starts it.
				if(GlobalInf.musicFlag == 1) {
				aS.Play();
				}
				playMenuMusicFlag = true;
			}
			return;
		} else if(soundType == AudioName.music_Plane) {
			// On a small phone the four level tracks are skipped entirely and their flags stay
			// false; only the menu track can play there.
			if(GlobalDefine.smallPhone) {
				return;
			}
			if(!music_Plane.isPlaying) {
				music_Plane.loop = true;
				aS = music_Plane;
				
				if(GlobalInf.musicFlag == 1) {
				aS.Play();
				}
				playPlaneMusicFlag = true;
			}
			return;
		} else if(soundType == AudioName.music_City) {
			if(GlobalDefine.smallPhone) {
				return;
			}
			if(!music_City.isPlaying) {
				music_City.loop = true;
				aS = music_City;
				
				if(GlobalInf.musicFlag == 1) {
				aS.Play();
				}
				playCityMusicFlag = true;
			}
			return;
		
		
		
		} else if(soundType == AudioName.music_Beach) {
			if(GlobalDefine.smallPhone) {
				return;
			}
			if(!music_Beach.isPlaying) {
				music_Beach.loop = true;
				aS = music_Beach;
				
				if(GlobalInf.musicFlag == 1) {
				aS.Play();
				}
				playBeachMusicFlag = true;
			}
			return;
		} else if(soundType == AudioName.music_Country) {
			if(GlobalDefine.smallPhone) {
				return;
			}
			if(!music_Country.isPlaying) {
				music_Country.loop = true;
				aS = music_Country;
				
				if(GlobalInf.musicFlag == 1) {
				aS.Play();
				}
				playCountryMusicFlag = true;
			}
			return;
		} else {
			if(pauseFlag && soundType != AudioName.effect_BtnPress) {
				return;
			}
			// One-shot cases set loop to false and always pick their source, and Play on a source
			// that is already playing starts it again from the beginning. Looping cases pick their
			// source only when it is idle.
			switch(soundType) {
				case AudioName.effect_BtnPress:
					effect_BtnPress.loop = false;
					aS = effect_BtnPress;
					break;
				case AudioName.effect_Acceleration:
					effect_Acceleration.loop = false;
					aS = effect_Acceleration;
					break;
				case AudioName.effect_BrakeCar:
					effect_BrakeCar.loop = false;
					aS = effect_BrakeCar;
					break;
				case AudioName.effect_BtnChooseLevel:
					effect_BtnChooseLevel.loop = false;
					aS = effect_BtnChooseLevel;
					break;
				case AudioName.effect_BtnGo:
					effect_BtnGo.loop = false;
					aS = effect_BtnGo;
					break;
				case AudioName.effect_ChangeWheel:
					effect_ChangeWheel.loop = false;
					aS = effect_ChangeWheel;
					break;
				case AudioName.effect_ConsumeMoney:
					effect_ConsumeMoney.loop = false;
					aS = effect_ConsumeMoney;
					break;
				case AudioName.effect_CountNum:
					effect_CountNum.loop = false;
					aS = effect_CountNum;
					break;
				// aS stays null while this loop is already running, so a repeated request leaves
				// the current loop untouched instead of restarting it.
				case AudioName.effect_EndUI:
					if(!effect_EndUI.isPlaying) {
						effect_EndUI.loop = true;
						aS = effect_EndUI;
					}
					break;
				case AudioName.effect_Explosion:
					effect_Explosion.loop = false;
					aS = effect_Explosion;
					break;
				case AudioName.effect_LevelUp:
					effect_LevelUp.loop = false;
					aS = effect_LevelUp;
					break;
				case AudioName.effect_NewRecourd:
					effect_NewRecourd.loop = false;
					aS = effect_NewRecourd;
					break;
				case AudioName.effect_NormalDrive1:
					if(!effect_NormalDrive1.isPlaying) {
						effect_NormalDrive1.loop = true;
						aS = effect_NormalDrive1;
					}
					break;
				case AudioName.effect_NormalDrive2:
					if(!effect_NormalDrive2.isPlaying) {
						effect_NormalDrive2.loop = true;
						aS = effect_NormalDrive2;
					}
					break;
				case AudioName.effect_PaintColor:
					effect_PaintColor.loop = false;
					aS = effect_PaintColor;
					break;
				case AudioName.effect_PickMoney:
					effect_PickMoney.loop = false;
					aS = effect_PickMoney;
					break;
				case AudioName.effect_playerCarEnter:
					effect_playerCarEnter.loop = false;
					aS = effect_playerCarEnter;
					break;
				case AudioName.effect_rideTruck:
					effect_rideTruck.loop = false;
					aS = effect_rideTruck;
					break;
				case AudioName.effect_Scratch:
					effect_Scratch.loop = false;
					aS = effect_Scratch;
					break;
				case AudioName.effect_TouchAICar:
					effect_TouchAICar.loop = false;
					aS = effect_TouchAICar;
					break;
				// The flag is set only when the loop actually starts, and resumeSound reads it
				// after a pause because isPlaying is false for a paused source.
				case AudioName.effect_train:
					if(!effect_train.isPlaying) {
						effect_train.loop = true;
						aS = effect_train;
						trainIsPlaying = true;
					}
					break;
				case AudioName.effect_Truck:
					if(!effect_Truck.isPlaying) {
						effect_Truck.loop = true;
						aS = effect_Truck;
						truckIsPlaying = true;
					}
					break;
				case AudioName.effect_TruckCrashCar:
					effect_TruckCrashCar.loop = false;
					aS = effect_TruckCrashCar;
					break;
				case AudioName.effect_UnlockCar:
					effect_UnlockCar.loop = false;
					aS = effect_UnlockCar;
					break;
				case AudioName.effect_UpgradeValue:
					effect_UpgradeValue.loop = false;
					aS = effect_UpgradeValue;
					break;
				case AudioName.effect_Speaker:
					effect_Speaker.loop = false;
					aS = effect_Speaker;
					break;
			}
			// Unity's implicit bool on Object is false for null and for destroyed objects, so
			// idle-check cases that left aS null skip the Play call.
			if(aS) {
				aS.audio.Play();
			}
		}
	}
	
	
	/// <summary>
	/// Stops one source immediately. For music it also clears the pause snapshot and the play flag,
	/// so neither resumeSound nor turnOnMusics brings that track back.
	/// </summary>
	public void stopSounds(AudioName soundType) {
		switch(soundType) {
			case AudioName.music_Menu:
				music_Menu.Stop();
				isMusicMenuPlaying = false;
				playMenuMusicFlag = false;
				break;
			case AudioName.music_Beach:
				music_Beach.Stop();
				isMusicBeachPlaying = false;
				playBeachMusicFlag = false;
				break;
			case AudioName.music_City:
				music_City.Stop();
				isMusicCityPlaying = false;
				playCityMusicFlag = false;
				break;
			case AudioName.music_Country:
				music_Country.Stop();
				isMusicCountryPlaying = false;
				playCountryMusicFlag = false;
				break;
			case AudioName.music_Plane:
				music_Plane.Stop();
				isMusicPlanePlaying = false;
				playPlaneMusicFlag = false;
				break;
			// Effect cases only call Stop, except train and truck, which also clear their flags so
			// that resumeSound does not restart them.
			case AudioName.effect_Acceleration:
				effect_Acceleration.Stop();
				break;
			case AudioName.effect_BrakeCar:
				effect_BrakeCar.Stop();
				break;
			case AudioName.effect_BtnChooseLevel:
				effect_BtnChooseLevel.Stop();
				break;
			case AudioName.effect_BtnGo:
				effect_BtnGo.Stop();
				break;
			case AudioName.effect_BtnPress:
				effect_BtnPress.Stop();
				break;
			case AudioName.effect_ChangeWheel:
				effect_ChangeWheel.Stop();
				break;
			case AudioName.effect_ConsumeMoney:
				effect_ConsumeMoney.Stop();
				break;
			case AudioName.effect_CountNum:
				effect_CountNum.Stop();
				break;
			case AudioName.effect_EndUI:
				effect_EndUI.Stop();
				break;
			case AudioName.effect_Explosion:
				effect_Explosion.Stop();
				break;
			case AudioName.effect_LevelUp:
				effect_LevelUp.Stop();
				break;
			case AudioName.effect_NewRecourd:
				effect_NewRecourd.Stop();
				break;
			case AudioName.effect_NormalDrive1:
				effect_NormalDrive1.Stop();
				break;
			case AudioName.effect_NormalDrive2:
				effect_NormalDrive2.Stop();
				break;
			case AudioName.effect_PaintColor:
				effect_PaintColor.Stop();
				break;
			case AudioName.effect_PickMoney:
				effect_PickMoney.Stop();
				break;
			case AudioName.effect_playerCarEnter:
				effect_playerCarEnter.Stop();
				break;
			case AudioName.effect_rideTruck:
				effect_rideTruck.Stop();
				break;
			case AudioName.effect_Scratch:
				effect_Scratch.Stop();
				break;
			case AudioName.effect_TouchAICar:
				effect_TouchAICar.Stop();
				break;
			case AudioName.effect_train:
				effect_train.Stop();
				trainIsPlaying = false;
				break;
			case AudioName.effect_Truck:
				effect_Truck.Stop();
				truckIsPlaying = false;
				break;
			case AudioName.effect_TruckCrashCar:
				effect_TruckCrashCar.Stop();
				break;
			case AudioName.effect_UnlockCar:
				effect_UnlockCar.Stop();
				break;
			case AudioName.effect_UpgradeValue:
				effect_UpgradeValue.Stop();
				break;
			case AudioName.effect_Speaker:
				effect_Speaker.Stop();
				break;
		}
	}
	/// <summary>
	/// Stops every assigned source, checking each field for null first, so unassigned inspector
	/// slots are skipped.
	/// </summary>
	public void stopAllSound() {        
		if(effect_Acceleration != null) {
			effect_Acceleration.Stop();
		}
		
		if(effect_BrakeCar != null) {
			effect_BrakeCar.Stop();			
		}
		
		if(effect_BtnChooseLevel != null) {
			effect_BtnChooseLevel.Stop();
		}
		
		if(effect_BtnGo != null) {
			effect_BtnGo.Stop();
		}
		
		if(effect_BtnPress != null) {
			effect_BtnPress.Stop();
		}
		
		if(effect_ChangeWheel != null) {
			effect_ChangeWheel.Stop();
		}
		
		if(effect_ConsumeMoney != null) {
			effect_ConsumeMoney.Stop();
		}
		
		if(effect_CountNum != null) {
			effect_CountNum.Stop();
		}
		
		if(effect_EndUI != null) {
			effect_EndUI.Stop();
		}
		
		if(effect_Explosion != null) {
			effect_Explosion.Stop();
		}
		
		if(effect_LevelUp != null) {
			effect_LevelUp.Stop();
		}
		
		if(effect_NewRecourd != null) {
			effect_NewRecourd.Stop();
		}
		
		if(effect_NormalDrive1 != null) {
			effect_NormalDrive1.Stop();
		}
		
		if(effect_NormalDrive2 != null) {
			effect_NormalDrive2.Stop();
		}
		
		if(effect_PaintColor != null) {
			effect_PaintColor.Stop();
		}
		
		if(effect_PickMoney != null) {
			effect_PickMoney.Stop();
		}
		
		if(effect_playerCarEnter != null) {
			effect_playerCarEnter.Stop();
		}
		
		if(effect_rideTruck != null) {
			effect_rideTruck.Stop();
		}
		
		if(effect_Scratch != null) {
			effect_Scratch.Stop();
		}
		
		if(effect_TouchAICar != null) {
			effect_TouchAICar.Stop();
		}
		
		if(effect_train != null) {
			effect_train.Stop();
		}
		
		if(effect_Truck != null) {
			effect_Truck.Stop();
		}
		
		if(effect_TruckCrashCar != null) {
			effect_TruckCrashCar.Stop();
		}
		
		if(effect_UnlockCar != null) {
			effect_UnlockCar.Stop();
		}
		
		if(effect_UpgradeValue != null) {
			effect_UpgradeValue.Stop();
		}
		
		if(effect_Speaker != null) {
			effect_Speaker.Stop();
		}
		
		if(music_City != null) {
			music_City.Stop();
		}
		
		if(music_Beach != null) {
			music_Beach.Stop();
		}
		
		if(music_Country != null) {
			music_Country.Stop();
		}
		
		if(music_Menu != null) {
			music_Menu.Stop();
		}
		
		if(music_Plane != null) {
			music_Plane.Stop();
		}
		
		// Clearing the snapshot keeps a later resumeSound from restarting music stopped here. The
		// play*MusicFlag fields are left as they are, so a later turnOnMusics still starts the
		// tracks they mark.
		isMusicMenuPlaying = false;
		isMusicBeachPlaying = false;
		isMusicCountryPlaying = false;
		isMusicCityPlaying = false;
		isMusicPlanePlaying = false;
	}
	
	
	
	/// <summary>
	/// Pauses only the tracks whose play flag is set and keeps those flags. This lets turnOnMusics
	/// find the same tracks, while the snapshot is cleared so that resumeSound skips them.
	/// </summary>
	public void turnOffMusics() {
		if(playMenuMusicFlag) {
			music_Menu.Pause();
			isMusicMenuPlaying = false;
		}
		
		if(playBeachMusicFlag) {
			music_Beach.Pause();
			isMusicBeachPlaying = false;
		}
		if(playCityMusicFlag) {
			music_City.Pause();
			isMusicCityPlaying = false;
		}
		if(playCountryMusicFlag) {
			music_Country.Pause();
			isMusicCountryPlaying = false;
		}
		if(playPlaneMusicFlag) {
			music_Plane.Pause();
			isMusicPlanePlaying = false;
		}
	}
	
	/// <summary>
	/// Restarts every track whose play flag is set, applying the same small-phone exclusion for
	/// level tracks as playSounds.
	/// </summary>
	public void turnOnMusics() {
		if(playMenuMusicFlag) {
			music_Menu.Play();
		}
		if(playBeachMusicFlag && !GlobalDefine.smallPhone) {
			music_Beach.Play();
		}
		if(playCityMusicFlag && !GlobalDefine.smallPhone) {
			music_City.Play();
		}
		if(playCountryMusicFlag && !GlobalDefine.smallPhone) {
			music_Country.Play();
		}
		if(playPlaneMusicFlag && !GlobalDefine.smallPhone) {
			music_Plane.Play();
		}
	}
	
	
	/// <summary>
	/// Mutes every assigned effect rather than stopping it, so the effect settings can be switched
	/// back with turnOnEffects without touching playback.
	/// </summary>
	public void turnOffEffects() {
		if(effect_Acceleration != null) {
			effect_Acceleration.mute = true;
		}
		
		if(effect_BrakeCar != null) {
			effect_BrakeCar.mute = true;
		}
		
		if(effect_BtnChooseLevel != null) {
			effect_BtnChooseLevel.mute = true;
		}
		
		if(effect_BtnGo != null) {
			effect_BtnGo.mute = true;
		}
		
		if(effect_BtnPress != null) {
			effect_BtnPress.mute = true;
		}
		
		if(effect_ChangeWheel != null) {
			effect_ChangeWheel.mute = true;
		}
		
		if(effect_ConsumeMoney != null) {
			effect_ConsumeMoney.mute = true;
		}
		
		if(effect_CountNum != null) {
			effect_CountNum.mute = true;
		}
		
		if(effect_EndUI != null) {
			effect_EndUI.mute = true;
		}
		
		if(effect_Explosion != null) {
			effect_Explosion.mute = true;
		}
		
		if(effect_LevelUp != null) {
			effect_LevelUp.mute = true;
		}
		
		if(effect_NewRecourd != null) {
			effect_NewRecourd.mute = true;
		}
		
		if(effect_NormalDrive1 != null) {
			effect_NormalDrive1.mute = true;
		}
		
		if(effect_NormalDrive2 != null) {
			effect_NormalDrive2.mute = true;
		}
		
		if(effect_PaintColor != null) {
			effect_PaintColor.mute = true;
		}
		
		if(effect_PickMoney != null) {
			effect_PickMoney.mute = true;
		}
		
		if(effect_playerCarEnter != null) {
			effect_playerCarEnter.mute = true;
		}
		
		if(effect_rideTruck != null) {
			effect_rideTruck.mute = true;
		}
		
		if(effect_Scratch != null) {
			effect_Scratch.mute = true;
		}
		
		if(effect_TouchAICar != null) {
			effect_TouchAICar.mute = true;
		}
		
		// Clearing the train and truck flags stops resumeSound from calling Play on these loops
		// after the effects are turned off.
		if(effect_train != null) {
			effect_train.mute = true;
			trainIsPlaying = false;
		}
		
		if(effect_Truck != null) {
			effect_Truck.mute = true;
			truckIsPlaying = false;
		}
		
		if(effect_TruckCrashCar != null) {
			effect_TruckCrashCar.mute = true;
		}
		
		if(effect_UnlockCar != null) {
			effect_UnlockCar.mute = true;
		}
		
		if(effect_UpgradeValue != null) {
			effect_UpgradeValue.mute = true;
		}
		
		
		if(effect_Speaker != null) {
			effect_Speaker.mute = true;
		}
	}
	
	/// <summary>
	/// Unmutes every assigned effect; the train and truck flags cleared by turnOffEffects are not
	/// restored here.
	/// </summary>
	public void turnOnEffects() {
		if(effect_Acceleration != null) {
			effect_Acceleration.mute = false;
		}
		
		if(effect_BrakeCar != null) {
			effect_BrakeCar.mute = false;
		}
		
		if(effect_BtnChooseLevel != null) {
			effect_BtnChooseLevel.mute = false;
		}
		
		if(effect_BtnGo != null) {
			effect_BtnGo.mute = false;
		}
		
		if(effect_BtnPress != null) {
			effect_BtnPress.mute = false;
		}
		
		if(effect_ChangeWheel != null) {
			effect_ChangeWheel.mute = false;
		}
		
		if(effect_ConsumeMoney != null) {
			effect_ConsumeMoney.mute = false;
		}
		
		if(effect_CountNum != null) {
			effect_CountNum.mute = false;
		}
		
		if(effect_EndUI != null) {
			effect_EndUI.mute = false;
		}
		
		if(effect_Explosion != null) {
			effect_Explosion.mute = false;
		}
		
		if(effect_LevelUp != null) {
			effect_LevelUp.mute = false;
		}
		
		if(effect_NewRecourd != null) {
			effect_NewRecourd.mute = false;
		}
		
		if(effect_NormalDrive1 != null) {
			effect_NormalDrive1.mute = false;
		}
		
		if(effect_NormalDrive2 != null) {
			effect_NormalDrive2.mute = false;
		}
		
		if(effect_PaintColor != null) {
			effect_PaintColor.mute = false;
		}
		
		if(effect_PickMoney != null) {
			effect_PickMoney.mute = false;
		}
		
		if(effect_playerCarEnter != null) {
			effect_playerCarEnter.mute = false;
		}
		
		if(effect_rideTruck != null) {
			effect_rideTruck.mute = false;
		}
		
		if(effect_Scratch != null) {
			effect_Scratch.mute = false;
		}
		
		if(effect_TouchAICar != null) {
			effect_TouchAICar.mute = false;
		}
		
		if(effect_train != null) {
			effect_train.mute = false;
		}
		
		if(effect_Truck != null) {
			effect_Truck.mute = false;
		}
		
		if(effect_TruckCrashCar != null) {
			effect_TruckCrashCar.mute = false;
		}
		
		if(effect_UnlockCar != null) {
			effect_UnlockCar.mute = false;
		}
		
		if(effect_UpgradeValue != null) {
			effect_UpgradeValue.mute = false;
		}
		
		if(effect_Speaker != null) {
			effect_Speaker.mute = false;
		}
	}
	
	
	
	/// <summary>
	/// Sets pauseFlag on every call, but the isResume guard lets only the first call after a resume
	/// take the snapshot. A second call would read isPlaying as false on sources it had already
	/// paused and would lose the record.
	/// </summary>
	public void pauseSound() {
		pauseFlag = true;
		if(!isResume) {
			return;
		}
		isResume = false;
		if(music_Menu != null) {
			// Snapshot first, then pause: the isPlaying values must be read before Pause, because
			// afterwards they all report false.
			isMusicMenuPlaying = music_Menu.isPlaying;
		}
		if(music_Plane != null) {
			if(!GlobalDefine.smallPhone) {
				isMusicPlanePlaying = music_Plane.isPlaying;
			}
		}
		if(music_City != null) {
			if(!GlobalDefine.smallPhone) {
				isMusicCityPlaying = music_City.isPlaying;
			}
		}
		if(music_Country != null) {
			if(!GlobalDefine.smallPhone) {
				isMusicCountryPlaying = music_Country.isPlaying;
			}
		}
		if(music_Beach != null) {
			if(!GlobalDefine.smallPhone) {
				isMusicBeachPlaying = music_Beach.isPlaying;
			}
		}
		// Example: with the menu track playing, isMusicMenuPlaying becomes true and the track is
		// paused; resumeSound later sees true and calls Play on it.
		if(isMusicMenuPlaying) {
			music_Menu.Pause();
		}
		if(isMusicBeachPlaying) {
			music_Beach.Pause();
		}
		if(isMusicCityPlaying) {
			music_City.Pause();
		}
		if(isMusicCountryPlaying) {
			music_Country.Pause();
		}
		if(isMusicPlanePlaying) {
			music_Plane.Pause();
		}
		// Only this listed subset of effects is paused; the remaining sources are left as they
		// are.
		if(effect_BrakeCar.isPlaying) {
			effect_BrakeCar.Pause();
		}
		if(effect_CountNum.isPlaying) {
			effect_CountNum.Pause();
		}
		if(effect_EndUI.isPlaying) {
			effect_EndUI.Pause();
		}
		if(effect_Explosion.isPlaying) {
			effect_Explosion.Pause();
		}
		if(effect_LevelUp.isPlaying) {
			effect_LevelUp.Pause();
		}
		if(effect_NewRecourd.isPlaying) {
			effect_NewRecourd.Pause();
		}
		// The drive loops get their own flags because isPlaying cannot be used after Pause to find
		// out which loop to restart.
		if(effect_NormalDrive1.isPlaying) {
			isPlayingDrive1 = true;
			effect_NormalDrive1.Pause();
		}
		if(effect_NormalDrive2.isPlaying) {
			isPlayingDrive2 = true;
			effect_NormalDrive2.Pause();
		}
		if(effect_PickMoney.isPlaying) {
			effect_PickMoney.Pause();
		}
		if(effect_rideTruck.isPlaying) {
			effect_rideTruck.Pause();
		}
		if(effect_Scratch.isPlaying) {
			effect_Scratch.Pause();
		}
		if(effect_TouchAICar.isPlaying) {
			effect_TouchAICar.Pause();
		}
		if(effect_train.isPlaying) {
			effect_train.Pause();
		}
		if(effect_Truck.isPlaying) {
			effect_Truck.Pause();
		}
		if(effect_TruckCrashCar.isPlaying) {
			effect_TruckCrashCar.Pause();
		}
	}
	
	
	
	/// <summary>
	/// Clears pauseFlag and isResume so that playSounds accepts requests again and the next
	/// pauseSound takes a fresh snapshot, then restarts sources according to the recorded flags.
	/// </summary>
	public void resumeSound() {
		pauseFlag = false;
		isResume = true;
		// The small-phone check mirrors pauseSound, which never records level tracks on small
		// phones.
		if(isMusicMenuPlaying) {
			music_Menu.Play();
		}
		if(isMusicBeachPlaying) {
			if(!GlobalDefine.smallPhone) {
				music_Beach.Play();
			}
		}
		if(isMusicCityPlaying) {
			if(!GlobalDefine.smallPhone) {
				music_City.Play();
			}
		}
		if(isMusicCountryPlaying) {
			if(!GlobalDefine.smallPhone) {
				music_Country.Play();
			}
		}
		if(isMusicPlanePlaying) {
			if(!GlobalDefine.smallPhone) {
				music_Plane.Play();
			}
		}
		if(effect_BrakeCar.isPlaying) {
			effect_BrakeCar.Play();
		}
		if(effect_CountNum.isPlaying) {
			effect_CountNum.Play();
		}
		if(effect_EndUI.isPlaying) {
			effect_EndUI.Play();
		}
		if(effect_Explosion.isPlaying) {
			effect_Explosion.Play();
		}
		if(effect_LevelUp.isPlaying) {
			effect_LevelUp.Play();
		}
		if(effect_NewRecourd.isPlaying) {
			effect_NewRecourd.Play();
		}
		// Each drive flag is cleared as its loop restarts, so a later pause starts from a clean
		// record.
		if(isPlayingDrive1) {
			isPlayingDrive1 = false;
			effect_NormalDrive1.Play();
		}
		if(isPlayingDrive2) {
			isPlayingDrive2 = false;
			effect_NormalDrive2.Play();
		}
		if(effect_PickMoney.isPlaying) {
			effect_PickMoney.Play();
		}
		if(effect_rideTruck.isPlaying) {
			effect_rideTruck.Play();
		}
		if(effect_Scratch.isPlaying) {
			effect_Scratch.Play();
		}
		if(effect_TouchAICar.isPlaying) {
			effect_TouchAICar.Play();
		}
		// The train and truck flags are not cleared here; they persist until stopSounds or
		// turnOffEffects, so every resume after a pause restarts these loops.
		if(trainIsPlaying) {
			effect_train.Play();
		}
		if(truckIsPlaying) {
			effect_Truck.Play();
		}
		if(effect_TruckCrashCar.isPlaying) {
			effect_TruckCrashCar.Play();
		}
	}
	
	/// <summary>
	/// Writes the same volume to every assigned effect source, with no scaling; AudioSource expects
	/// values in the range 0 to 1.
	/// </summary>
	public void SetEffectVolume(float n) {
		if(effect_Acceleration != null) {
			effect_Acceleration.volume = n;
		}
		
		if(effect_BrakeCar != null) {
			effect_BrakeCar.volume = n;
		}
		
		if(effect_BtnChooseLevel != null) {
			effect_BtnChooseLevel.volume = n;
		}
		
		if(effect_BtnGo != null) {
			effect_BtnGo.volume = n;
		}
		
		if(effect_BtnPress != null) {
			effect_BtnPress.volume = n;
		}
		
		if(effect_ChangeWheel != null) {
			effect_ChangeWheel.volume = n;
		}
		
		if(effect_ConsumeMoney != null) {
			effect_ConsumeMoney.volume = n;
		}
		
		if(effect_CountNum != null) {
			effect_CountNum.volume = n;
		}
		
		if(effect_EndUI != null) {
			effect_EndUI.volume = n;
		}
		
		if(effect_Explosion != null) {
			effect_Explosion.volume = n;
		}
		
		if(effect_LevelUp != null) {
			effect_LevelUp.volume = n;
		}
		
		if(effect_NewRecourd != null) {
			effect_NewRecourd.volume = n;
		}
		
		if(effect_NormalDrive1 != null) {
			effect_NormalDrive1.volume = n;
		}
		
		if(effect_NormalDrive2 != null) {
			effect_NormalDrive2.volume = n;
		}
		
		if(effect_PaintColor != null) {
			effect_PaintColor.volume = n;
		}
		
		if(effect_PickMoney != null) {
			effect_PickMoney.volume = n;
		}
		
		if(effect_playerCarEnter != null) {
			effect_playerCarEnter.volume = n;
		}
		
		if(effect_rideTruck != null) {
			effect_rideTruck.volume = n;
		}
		
		if(effect_Scratch != null) {
			effect_Scratch.volume = n;
		}
		
		if(effect_TouchAICar != null) {
			effect_TouchAICar.volume = n;
		}
		
		if(effect_train != null) {
			effect_train.volume = n;
		}
		
		if(effect_Truck != null) {
			effect_Truck.volume = n;
		}
		
		if(effect_TruckCrashCar != null) {
			effect_TruckCrashCar.volume = n;
		}
		
		if(effect_UnlockCar != null) {
			effect_UnlockCar.volume = n;
		}
		
		if(effect_UpgradeValue != null) {
			effect_UpgradeValue.volume = n;
		}
		
		if(effect_Speaker != null) {
			effect_Speaker.volume = n;
		}
	}
	
	/// <summary>
	/// Scales the requested level before applying it to the music tracks, so music sits below the
	/// effects at the same setting.
	/// </summary>
	public void SetMusicVolume(float n) {
		// Example: 1.0 becomes 0.55 and 0.5 becomes 0.275.
		n *= 0.55f;
		
	   // music_Beach
		if(music_Beach != null) {
			if(!GlobalDefine.smallPhone) {
				music_Beach.volume = n;
			}
		}
		if(music_City != null) {
			if(!GlobalDefine.smallPhone) {
				music_City.volume = n;
			}
		}
		if(music_Country != null) {
			if(!GlobalDefine.smallPhone) {
				music_Country.volume = n;
			}
		}
		// The menu track is the only music whose volume is set on small phones, matching the fact
		// that it is the only track that can play there.
		if(music_Menu != null) {
				music_Menu.volume = n;
		}
		if(music_Plane != null) {
			if(!GlobalDefine.smallPhone) {
				music_Plane.volume = n;
			}
		}
	}
	
	/// <summary>
	/// Stores the instance for the static wrappers; every AudioController that wakes replaces the
	/// previous one.
	/// </summary>
	public static void staticInit(AudioController a) {
		
		adCtl = a;
	}
	
	/// <summary>
	/// Entry point for effects: when soundFlag is not 1 the request never reaches playSounds, so
	/// init and all of playSounds' own checks are skipped.
	/// </summary>
	public static void playSound(AudioName soundType) {
		if(GlobalInf.soundFlag == 1) {
			adCtl.playSounds(soundType);
		}
	}
	/// <summary>
	/// Entry point for music: because of this gate, a request made while musicFlag is not 1 does
	/// not set the track's play flag, unlike a direct playSounds call.
	/// </summary>
	public static void playMusic(AudioName soundType) {
		if(GlobalInf.musicFlag == 1) {
			adCtl.playSounds(soundType);
		}
	}
	
	
	/// <summary>
	/// No flag gate: a stop request always reaches the instance, so sounds can be stopped even
	/// while their setting is off.
	/// </summary>
	public static void stopSound(AudioName soundType) {
		adCtl.stopSounds(soundType);
	}
	
	
	public static void stopAllSounds() {
		adCtl.stopAllSound();
	}
	
	
	/// <summary>
	/// Pauses the requested tracks but keeps them marked, so turnOnMusic can bring them back.
	/// </summary>
	public static void turnOffMusic() {
		adCtl.turnOffMusics();
	}
	
	
	public static void turnOnMusic() {
		adCtl.turnOnMusics();
	}
	
	
	/// <summary>
	/// Mutes effects without stopping them; turnOnEffect undoes the mute.
	/// </summary>
	public static void turnOffEffect() {
		adCtl.turnOffEffects();
	}
	
	
	public static void turnOnEffect() {
		adCtl.turnOnEffects();
	}
	
	
	/// <summary>
	/// Pair with resumeSounds: between the two calls playSounds drops every request except
	/// effect_BtnPress.
	/// </summary>
	public static void pauseSounds() {
		adCtl.pauseSound();
	}
	
	
	public static void resumeSounds() {
		adCtl.resumeSound();
	}

	/// <summary>
	/// Volume setters apply immediately to assigned sources, whatever the on/off settings are.
	/// </summary>
	public static void setEffectVolume(float val) {
		adCtl.SetEffectVolume(val);
	}

	public static void setMusicVolume(float val) {
		adCtl.SetMusicVolume(val);
	}
}
