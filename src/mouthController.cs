/*
 * Runs a mouth as a small state machine over a tk2d sprite animator. Most public calls only raise
 * request flags that Update consumes: opening happens only from Idle, closing only from Open or
 * Opening, and ouch from any state. Clip-complete callbacks move the state on: idle_open reaches
 * Open, while open_idle, open_eat, idle_sad and ouch return to Idle. While eating, Update emits a
 * short burst of eat particles.
 */
using UnityEngine;

public class mouthController : MonoBehaviour
{

    public enum mouthState {Idle, Opening, Open, Closing, Chew, Sad};
    public tk2dSpriteAnimator anim;

    public ParticleSystem myEatParticles;
    public Color myEatColour;

    public mouthState myMouthState;

    public string currentClipName;

    bool shouldOpen;
    bool shouldClose;
    bool shouldChew;
    bool shouldOuch;

    Transform myTransform;
    
    bool isEating;

    int targetFrameNum;
    int currentFrameNum;
    float timeLastParticle;
    int nParticles;

    void Awake()
    {
        anim = GetComponent<tk2dSpriteAnimator>();
        myTransform = GetComponent<Transform>();

        if (anim)
        {
            // These callbacks advance the state after each clip finishes, and Update also does
            // nothing when there is no animator.
            anim.AnimationCompleted = CompleteDelegate;
            anim.AnimationEventTriggered = HandleAnimationEvent;
        }

        idle();

        if(myEatParticles)
        {
            // With looping off and an emission rate of zero, particles appear only through the
            // manual Emit calls in Update.
            myEatParticles.loop = false;
            myEatParticles.emissionRate = 0;
        }
    }

    void CompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        if (!anim)
        {
            return;
        }

        if (clip.name == "open_eat")
        {
            // open_eat also matches the next check, so doIdle runs twice; playAnim keeps the
            // second call from restarting the idle clip.
            finishedEating();
        }

        if (clip.name == "open_idle" || clip.name == "open_eat" || clip.name == "idle_sad"|| clip.name=="ouch")
        {
            doIdle();
        }

        if (clip.name == "idle_open")
        {
            myMouthState = mouthState.Open;

        }
    }

   

    private void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
    {
        tk2dSpriteAnimationFrame currentFrame = clip.GetFrame(frameNo);

        // A frame tagged with the event info "ouch" plays the ouch sound once through the shared
        // sound manager.
        if (currentFrame.eventInfo == "ouch")
        {
            soundManager.Instance.PlaySoundAndForget("ouch", 1f, 1f, 0f);
        }
    }


    void Update()
    {
        if (!anim)
        {
            return;
        }

        if (myMouthState == mouthState.Idle )
        {
            isEating = false;
            if (shouldOpen)
            {
                doOpen();
            }
        }

        if (shouldClose)
        {
            doClose();
        }

        if (shouldOuch)
        {
            doOuch();
        }

        

        // A meal emits at most 10 particles, each at least 0.03 s apart, so a full burst spans
        // about 0.3 s; nParticles is reset only in finishedEating.
        if (isEating && nParticles < 10 && Time.timeSinceLevelLoad - timeLastParticle > 0.03f)
        {
            myEatParticles.Emit(1);
            timeLastParticle = Time.timeSinceLevelLoad;
            nParticles++;
        }
    }

    public void setMouthParticleColour(Color col)
    {
        myEatParticles.startColor = col;
    }

    void playAnim(string tname)
    {
        // Skipping a clip that is already playing keeps repeated requests from restarting it from
        // frame 0.
        if (!anim.IsPlaying(tname))
        {
            anim.Play(tname);
        }
    }

    void finishedEating()
    {
        doIdle();
        nParticles = 0;
        isEating = false;
    }

    void doIdle()
    {
        playAnim("idle");
        myMouthState = mouthState.Idle;
        shouldChew = false;
        shouldOpen = false; 
        shouldClose = false;
        shouldOuch = false;
        isEating = false;
    }

    void doOpen()
    {
        shouldOpen = false;    
        myMouthState = mouthState.Opening;
        playAnim("idle_open");
    }

    void doClose()
    {
        // Outside Open or Opening the flag stays set, and Update retries every frame until the
        // state allows the close or another call clears the flag.
        if (myMouthState == mouthState.Open || myMouthState == mouthState.Opening)
        {
            shouldClose = false;
            myMouthState = mouthState.Closing;
            playAnim("open_idle");
        }
    }

    void doOuch()
    {
        shouldOuch = false;
        myMouthState = mouthState.Sad;
        playAnim("ouch");
    }

    void doChew()
    {
        if (myMouthState == mouthState.Open || myMouthState == mouthState.Opening)
        {
            shouldChew = false;
            myMouthState = mouthState.Chew;
            playAnim("open_eat");
        }
    }

    void chew()
    {
        // isEating is only set when the chew clip plays, so a refused chew emits no particles.
        doChew();
        isEating = myMouthState == mouthState.Chew;
    }

    void burp()
    {
        shouldChew = false;
        shouldOpen = false;
        shouldClose = false;
        shouldOuch = false;
    }

    public void pickupFood()
    {
        openMouth();
    }

    public void dropItem()
    {
        closeMouth();
    }

    public void eat()
    {
        chew();
    }

    public void idle()
    {
        shouldChew = false;
        shouldOpen = false;
        shouldClose = false;
    }

    public void openMouth()
    {
        if (myMouthState == mouthState.Idle)
        {
            shouldChew = false;
            shouldOpen = true;
            shouldClose = false;
            shouldOuch = false;
            // The mouth opens at once instead of waiting for Update; doOpen clears shouldOpen, so
            // the flag set above is not left pending.
            doOpen();
        }
        
    }

    public void closeMouth()
    {
        shouldChew = false;
        shouldOpen = false;
        shouldClose = true;
        shouldOuch = false;
    }


    public void Ouch()
    {
        shouldChew = false;
        shouldOpen = false;
        shouldClose = false;
        // The ouch is handled on the next Update from any state, and the mouth stays Sad until the
        // ouch clip completes.
        shouldOuch = true;
    }
}
