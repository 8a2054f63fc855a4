// Stand-in for the publisher's bridge to its rewarded-video ad SDK (an ad service, not rebuilt):
// a video is ready unless a test sets videoReady to false, and opening one counts it as watched at once.
public class Constant {

	public static Constant GetInstance { get; } = new Constant();

	public bool videoReady = true;
	// The game state last reported: 0 video offer, 6 paused on a tutorial page, 7 playing.
	public int state = -1;

	public bool getReward(){
		return videoReady;
	}

	public void openVideo(int id){
		if (id == 1) {
			LevelManager.Instance.getReward();
		}
	}

	public void changeState(int state){
		this.state = state;
	}

}
