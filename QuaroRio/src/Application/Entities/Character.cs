/*
 * Drives the player ball. It bounces off arch plates and counts passes to enter a boost state that
 * smashes through "Fail" arches. On "Finish" arches it breaks the plate and moves to the next
 * stage. OnCollisionEnter records the hit plate and only queues a jump through jumpPending;
 * LateUpdate then runs Jump, which zeroes passCount and launches the ball upward. OnScore, called
 * between bounces, raises passCount, which also drives rigidbody drag in Update. Reset runs from
 * OnCreate and OnFinish runs on a loss; both return the character to NORMAL status.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using QuaroRio.Application.Misc;
using QuaroRio.Application.Popups;
using QuaroRio.Audio;
using QuaroRio.Platform;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace QuaroRio.Application.Entities
{
  public class Character : Element
  {
    /// <summary>
    /// Moved to the character's position on each game frame by UpdateContent.
    /// </summary>
    [Header("Character references")]
    public Node content;

    public Ball ball;
    public TrailRenderer trail;
    /// <summary>
    /// Must carry a ParticleSystem; OnTrail plays or stops it to show the boost streak.
    /// </summary>
    public Node streakAnimation;
    public Collider collider;

    /// <summary>
    /// Reset and Jump write this into Physics.gravity, so it sets gravity for the whole scene, not
    /// only for this ball.
    /// </summary>
    public float gravity;
    int perfectCount;
    /// <summary>
    /// Passes needed for boost: IsBoost turns true once passCount reaches this value, which is 4 by
    /// default.
    /// </summary>
    [HideInInspector]
    public int maxPassCount;

    /// <summary>
    /// GetPerfectMessage cycles through these words in order, moving each returned word to the end.
    /// </summary>
    List<String> perfectString = new List<String>
    {
      "brilliant",
      "fantastic",
      "great",
      "wonderful",
      "amazing",
      "superb",
      "awesome",
      "fabulous",
      "marvelous",
      "good",
      "perfect",
    };
    /// <summary>
    /// Defaults for the tuning values; gravity -140 and velocity 60 set the shape of each bounce.
    /// </summary>
    public Character()
    {
      
      perfectCount = 1;
      maxPassCount = 4;
      currentIndex = -1;
      gravity = -140f;
      velocity = 60f;
      startDrag = 1f;
      finalDrag = 2f;
    }

    public bool gameOver;

    float durationJump;

    public float
      velocity,
      startDrag,
      finalDrag;

    /// <summary>
    /// Collisions set jumpPending and LateUpdate consumes it, so a jump runs at most once per
    /// frame.
    /// </summary>
    bool jumpPending, spawnPaint;

    Plate plate;

    /// <summary>
    /// Passes scored since the last bounce; OnScore increments it, while Jump and OnFinish zero it.
    /// </summary>
    int passCount;
    /// <summary>
    /// True after Reset until the first "Normal" landing, which starts the level UI and music.
    /// </summary>
    public bool begin;
    /// <summary>
    /// switchStage is set by a "Finish" hit on a plate whose index is not 0 and is handled at the
    /// end of the same OnCollisionEnter; showStage defers OnStageFinish to LateUpdate.
    /// </summary>
    bool switchStage;
    bool showStage;
    public Audio audio;

    protected override void OnStart()
    {
      // Jump plays splash1 on a normal bounce and splash2 on a boost bounce, and only when sound
      // is enabled.
      AndroidNativeAudio.makePool(2);
      splash1 = AndroidNativeAudio.load("splash1.wav");
      splash2 = AndroidNativeAudio.load("splash2.wav");
    }

    private CharacterStatus characterStatus;
    
    int splash1;
    int splash2;

    public void ChangeSoundState()
    {
      // Keeps native audio in step with the sound setting; call it whenever Sound.state changes.
      if (Sound.state == Sound.State.ENABLE)
        AndroidNativeAudio.resumeAll();
      else
        AndroidNativeAudio.pauseAll();
      
    }
    /// <summary>
    /// Returns the head of perfectString and rotates it to the tail, so eleven calls return each
    /// word once before any repeats.
    /// </summary>
    string GetPerfectMessage()
    {
      var message = perfectString[0];
      perfectString.RemoveAt(0);
      perfectString.Add(message); 
      return message;
    }

    public void OnScore()
    {
      passCount++;
      controller.counter.OnProgress(1);
      
      // Same test as IsBoost. The tracking events fire only on the change from NORMAL to BOOST,
      // while the streak is shown again on every pass made in boost.
      if (passCount > maxPassCount-1)
      {
        if (characterStatus == CharacterStatus.NORMAL)
        {
          TrackCounter.OnCounter(CountType.SKIN);
          Tracker.StatusChange.Send();
          characterStatus = CharacterStatus.BOOST;
        }
        OnTrail(1);
      }

      var score = passCount;

      // Score grows with both the pass streak and the level: the third pass on level 2 gives 3 *
      // (2 + 1) = 9.
      score = passCount * (controller.counter.values.level+1);

      controller.counter.OnScore(score);

      // Scoring while the game screen is in its create state hides the main menu.
      if (controller.screens.game.states.create)
        controller.screens.game.HideMainMenu();
    }

    protected override void OnCreate()
    {
      base.OnCreate();

      Reset();
    }

    public void UpdateTrailColor()
    {
      var scheme = controller.environment.GetScheme();
      // Alpha is forced to 1 so that the gradient below alone decides the trail's transparency.
      scheme.ballEmission.a = 1;
      // A new material is created on every call; the previous one is destroyed first.
      UnityEngine.Object.Destroy(trail.material);
      trail.material = new Material(Shader.Find("Sprites/Default"));
      var gradient = new Gradient();

      // Colour stays constant along the trail while alpha fades from 0.8 at the head to 0 at the
      // tail.
      gradient.SetKeys(
        new GradientColorKey[]
        {
          new GradientColorKey(scheme.ballEmission, 0.1f),
          new GradientColorKey(scheme.ballEmission, 0.5f)
        },
        new GradientAlphaKey[]
        {
          new GradientAlphaKey(0.8f, 0),
          new GradientAlphaKey(0, 1)
        });
      trail.colorGradient = gradient;
    }

    int currentIndex;
    /// <summary>
    /// Index 0 is the normal look: the streak particles stop and the trail is shown, with Clear
    /// dropping old points so no line is drawn from the previous position. Index 1 is the boost
    /// look: the streak plays and the trail is hidden. Any other value only stores the index.
    /// </summary>
    public virtual void OnTrail(int index = 0)
    {
      currentIndex = index;
      switch (currentIndex)
      {
        case 0:
          streakAnimation.GetComponent<ParticleSystem>().Stop();
          trail.enabled = true;
          trail.Clear();
          break;

        case 1:
          streakAnimation.GetComponent<ParticleSystem>().Play();
          trail.enabled = false;
          break;
      }
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
    }

    public void OnFail(Collision collision)
    {
      // OnFinish works on the plate recorded by the previous collision, before that plate is
      // replaced here.
      OnFinish();
      if(collision.gameObject.GetComponent<Arch>())
        plate = collision.gameObject.GetComponent<Arch>().plate;

      controller.ChangeState( Controller.State.LOSE);
    }


    protected override void OnCollisionEnter(Collision collision)
    {
      // Each tagged arch hit first records its plate and passes the plate's position to the
      // generator, before the game logic below runs.
      switch (collision.gameObject.tag)
      {
        case "Fail":
          plate = collision.gameObject.GetComponent<Arch>().plate;
          controller.generator.components.plate.SetCurrentPosition(plate.position);
          break;
        case "Normal":
          plate = collision.gameObject.GetComponent<Arch>().plate;
          controller.generator.components.plate.SetCurrentPosition(plate.position);
          break;
        case "Finish":
          plate = collision.gameObject.GetComponent<Arch>().plate;
          controller.generator.components.plate.SetCurrentPosition(plate.position);
          
          break;
      }

      if (collision.gameObject.tag == "Finish")
      {
        controller.generator.components.plate.SwichEndlessMode();
      }

      switch (collision.gameObject.tag)
      {
        case "Fail":
          // Hits outside the GAME state are ignored. In boost the ball paints the arch and bounces
          // through a Fail arch instead of losing.
          if (controller.state != Controller.State.GAME) return;
          
          if (IsBoost())
          {
            SpawnPaint(collision.gameObject.GetComponent<Arch>());
            jumpPending = true;
          }
          else
          {
            OnFinish();
            controller.ChangeState( Controller.State.LOSE);
          }

          break;
        case "Normal":
          // The first Normal landing after Reset starts the level: progress UI, skin data and
          // music.
          if (begin)
          {
            begin = false;
            showStage = true;

            controller.screens.game.ShowLevelProcess();
            controller.screens.game.skinElement.OnUpdateData();
            controller.controllers.songs.Play();
          }

          // SpawnPaint checks the GAME state itself, so calling it before the state check draws
          // nothing outside GAME.
          SpawnPaint(collision.gameObject.GetComponent<Arch>());

          if (controller.state != Controller.State.GAME) return;
          jumpPending = true;

          break;
        case "Finish":
          
          if (controller.state != Controller.State.GAME) return;
          SpawnPaint(collision.gameObject.GetComponent<Arch>());
          
          // A Finish hit always breaks the plate. Plate index 0 shows the level UI again; any
          // other index starts the stage switch handled after this switch.
          plate.BreakOut();
          
          jumpPending = true;
          
          if (plate.index == 0)
          {
            controller.screens.game.ShowLevelProcess();
            showStage = true;
            
            controller.screens.game.skinElement.Show();
            controller.screens.game.skinElement.OnUpdateData();
          }
          else
          {
            switchStage = true;
            controller.screens.game.HideLevelProcesss();
            controller.screens.game.skinElement.Hide();
            controller.counter.nextLevel = true; 
          }
          
          controller.counter.ResetLevelProgress(controller.generator.components.plate.numberPlate);
          
          OnTrail(0);
          
          Elements.SkinPool skinPool = controller.environment.GetCurrentSkin();
          
          // Two extra splashes are placed 13 and 33 units below the ball.
          CharacterDecoration2 characterDecoration2 = (CharacterDecoration2) skinPool.characterDecoration2.Create();
          characterDecoration2.SetPositionY(this.GetPositionY() - 13);
          characterDecoration2.OnSplash();
          
          characterDecoration2 = (CharacterDecoration2) skinPool.characterDecoration2.Create();
          characterDecoration2.SetPositionY(this.GetPositionY() - 33);
          characterDecoration2.OnSplash();
          
          break;
      }

      if (switchStage)
      {
        // Setting passCount above maxPassCount makes the Jump queued for this frame a boost jump:
        // it breaks the plate, plays splash2 and shakes the camera before zeroing passCount.
        passCount = maxPassCount + 1;
        switchStage = false;
        
        controller.generator.components.plate.OnStage();
        
        // After 1 s the boost streak returns. If the remote parameter is 1 and the next platform
        // is still locked, the unlock popup appears only when OnStageCounter returns 0; the
        // counter is called in both branches.
        this.Sequence(
        
          this.Delay(1),
          this.Finish(()=>
          {
            OnTrail(1);
            UpdateTrailColor();
            
            if (QuaroRio.Platform.Firebase.Parameters.GetInt("popup_unlock_skin") == 1)
              if (!controller.counter.IsPlateUnlock(controller.environment.GetScheme().platformIndex.ToInt() + 1))
              {
                if(controller.counter.OnStageCounter() == 0)
                  controller.popups.unlock.skin.Show(() =>
                    {
                      // Closing the popup rebuilds the main menu. It then either runs the ad flow,
                      // which shows or destroys the process popup depending on its result, or
                      // resumes directly.
                      controller.screens.game.mainMenu.Create(true);

                      if (QuaroRio.Platform.Firebase.Parameters.GetInt("popup_unlock_fs") == 1)
                        Ad.OnFinish(
                          (bool state) =>
                            controller.Resume(),
                          (bool state) =>
                          {
                            if (state) controller.popups.process.Show(null);
                            else controller.popups.process.Destroy(true);
                          });
                      else controller.Resume();
                    }
                  );
              }
              else
                controller.counter.OnStageCounter();
          })
        );
        
        // After 1.5 s the ball and the camera parent move back to y 0, keeping the camera's z. The
        // plate generator is placed four plate distances below zero, and the new stage colours and
        // background are applied.
        this.Sequence(

          this.Delay(1.5),
          this.Finish(()=>
          {
            this.SetPositionY(0);
            controller.cameras.parent.transform.position = new Vector3(0, 0,
              controller.cameras.parent.transform.position.z);

            controller.generator.components.plate.position.y =
              -4 * controller.generator.components.plate.distance;

            UpdateColor();
            
            controller.generator.components.plate.ChangeBackGround();
          })
        );
      }
      
    }

    PlatePosition GetCurrentPosition()
    {
      return controller.generator.components.plate.currentPosition;
    }
    
    public virtual void OnGame()
    {
      base.Create(true);
      UpdateTexture();
      
      // While nextLevel is set, OnStageFinish is not called from here.
      if(!controller.counter.nextLevel)
      controller.screens.game.OnStageFinish();

      // Colours are set without the 0.5 s tween, so the ball appears already coloured.
      UpdateColor(false);

      UpdateTrailColor();

      controller.controllers.songs.Play();
    }

    /// <summary>
    /// Called from OnCreate. Puts the ball back at (0, 5, -7) with scale 1.8, NORMAL status, zero
    /// passes and the normal trail, and writes gravity into Physics.gravity.
    /// </summary>
    public virtual void Reset()
    {
      gameOver = false;
      begin = true;
      jumpPending = false;

      passCount = 0;
      this.SetPosition(0, 5, -7);
      this.SetScale(1.8);

      ResetVelocity();

      OnTrail(0);
      UpdateTrailColor();
      Physics.gravity = new Vector3(0, gravity, 0);
      SetGravity(false);

      characterStatus = CharacterStatus.NORMAL;
    }

    protected void UpdateColor(bool anim = true)
    {
      var scheme = controller.environment.GetScheme();
      scheme.ball.a = 1;
      scheme.ballEmission.a = 1;
      
      // With anim set, the main and emission colours tween over 0.5 s; otherwise they are set at
      // once.
      if (anim)
      {
        ball.Color(0.5, scheme.ball);
        ball.Color(0.5, "_EmissionColor", scheme.ballEmission);
      }
      else
      {
        ball.SetColor(scheme.ball);
        ball.SetColor( "_EmissionColor", scheme.ballEmission);
      }
      
      
      UpdateTrailColor();
    }

    public virtual void OnPause()
    {
      // Only gravity is switched here; the other rigidbody settings are left as they are.
      GetComponents().rigidBody.useGravity = false;
    }

    public virtual void OnResume()
    {
      GetComponents().rigidBody.useGravity = true;
    }

    /// <summary>
    /// Continues after a loss by swapping the current plate for a fresh one and jumping from it.
    /// </summary>
    public virtual void OnContinual()
    {
      ReplaceCurrentPlate();
      
      Jump();
    }

    public void BreakOutCurrentPlate()
    {
      // isBreakOut is cleared first in both cases; an active plate then breaks out and an inactive
      // one is destroyed.
      plate.isBreakOut = false;
      if (plate.isActiveAndEnabled)
        plate.BreakOut();
      else
        plate.Destroy(true);
    }

    public Plate GetPlate()
    {
      return plate;
    }

    public void ReplaceCurrentPlate()
    {
      // Unity's bool test on plate is false when no plate was recorded or it was destroyed; then
      // only the level UI is shown.
      if (plate)
      {
        // The new plate gets a rotation of 90 or -90 degrees and copies the old plate's texture,
        // height and position before the old plate is destroyed.
        float rotationY = Math.Probably(50) ? 90 : -90;
        var newPlate = (Plate) controller.environment.GetCurrentSkin().plateBegin.GetPool(1).Create();
        
        newPlate.UpdateTexture(plate);
        
        newPlate.SetRotationY(rotationY);
        newPlate.SetPositionY(plate.GetPositionY());
        newPlate.position = plate.position;
        
        plate.Destroy(true);
        plate = newPlate;
        
        
        // The ball is placed 5 units above the new plate with gravity on, so it falls back onto
        // it.
        this.SetPosition(0, plate.GetPositionY()+5, -7);
        GetComponents().rigidBody.useGravity = true;
      }
      
      controller.screens.game.ShowLevelProcess();
    }

    /// <summary>
    /// Stops play on a loss. Tweens and the plate animation pause, the ball rests 2 units above the
    /// plate without gravity, music pauses and a level miss is counted.
    /// </summary>
    public virtual void OnFinish()
    {
      passCount = 0;
      transform.DOPause();
      plate.StopAnimation();
      
      this.SetPositionY(plate.GetPositionY()+2);
      controller.controllers.songs.Pause();
      ResetVelocity();
      
      // Update recomputes drag on every frame before its state check, so this zero lasts only
      // until the next Update.
      GetComponents().rigidBody.drag = 0;
      GetComponents().rigidBody.useGravity = false;
      
      
      OnTrail(0);
      
      characterStatus = CharacterStatus.NORMAL;
      
      TrackCounter.OnCounter(CountType.LEVEL_MISS);
      controller.counter.OnLevelMissing();
    }

    public virtual void OnRevive()
    {
    }

    public virtual void OnStore()
    {
    }

    public virtual void OnRent()
    {
    }

    public virtual void OnMore()
    {
    }

    public virtual void OnWheel()
    {
    }

    public virtual void OnCapture()
    {
    }

    public virtual void OnPromotion()
    {
    }

    public virtual void OnLose()
    {
      ResetVelocity();
    }

    public virtual void UpdateMenu()
    {
    }

    public virtual void UpdateGame()
    {
    }

    public virtual void UpdateFinish()
    {
    }

    public virtual void UpdateRevive()
    {
    }

    public virtual void UpdatePrepare()
    {
    }

    public virtual void UpdateStore()
    {
    }

    public virtual void UpdateRent()
    {
    }

    public virtual void UpdateMore()
    {
    }

    public virtual void UpdateWheel()
    {
    }

    public virtual void UpdateCapture()
    {
    }

    public virtual void UpdatePromotion()
    {
    }

    public virtual void UpdateTexture()
    {
    }

    protected virtual void UpdateContent()
    {
      content.SetPosition(transform.position.x, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// With the default maxPassCount of 4, boost means four passes since the last bounce.
    /// </summary>
    public bool IsBoost()
    {
      return passCount >= maxPassCount;
    }

    /// <summary>
    /// Launches from a plate: a squash tween, the boost or normal sound, then an upward speed of
    /// velocity (60 by default) under Physics.gravity reset to gravity.
    /// </summary>
    void Jump()
    {
      ResetVelocity();
      
      ball.Sequence(
        ball.Scale(0.01, 1.1f, 0.6f, 1.1f).SetEase(Ease.InOutBounce),
        ball.Scale(0.5, 1, 1.1f, 1).SetEase(Ease.InOutBounce),
        ball.Scale(0.2, 1, 1, 1).SetEase(Ease.InOutBounce)
        );

      if (IsBoost())
      {
        // A boost bounce breaks the plate it landed on. The shake starts only when no tween named
        // "shake" is running, so shakes never stack.
        plate.BreakOut();

        if (Sound.state == Sound.State.ENABLE)
          AndroidNativeAudio.play(splash2); 

        var cameraCurrent = controller.cameras.main;

        if (cameraCurrent.GetTween("shake") == null)
          cameraCurrent.Sequence(
            cameraCurrent.Shake(0.5, 0.5, 10, 10,
              true),
            cameraCurrent.Name("shake")
          );
      }
      else
      {
        if (Sound.state == Sound.State.ENABLE)
          AndroidNativeAudio.play(splash1); 
      }

      // During a stage switch the trail is left as OnTrail last set it.
      if(!switchStage)
      OnTrail(0);
      GetComponents().rigidBody.velocity = new Vector3(0, velocity, 0);

      Physics.gravity = new Vector3(0, gravity, 0);
      // Passes count from each bounce, so boost needs maxPassCount passes within one fall.
      passCount = 0;
      characterStatus = CharacterStatus.NORMAL;
    }

    /// <summary>
    /// Works only during GAME: leaves a paint mark under the ball on the arch and a splash 13 units
    /// below.
    /// </summary>
    void SpawnPaint(Arch currentPlatform)
    {
      if (controller.state == Controller.State.GAME)
      {
        Elements.SkinPool skinPool = controller.environment.GetCurrentSkin();
        CharacterDecoration1 characterDecoration1 = (CharacterDecoration1) skinPool.characterDecoration1.Create();
        // The mark is unparented and placed at the ball's x and z. It is then attached to the arch
        // with true as the second argument and listed in listCD; its height is set after
        // parenting.
        characterDecoration1.SetParent(null);
        characterDecoration1.SetPositionX(controller.character.GetPositionX());
        characterDecoration1.SetPositionZ(controller.character.GetPositionZ());

        characterDecoration1.SetScale(0.65f);
        characterDecoration1.SetParent(currentPlatform, true);
        currentPlatform.listCD.Add(characterDecoration1);
        characterDecoration1.SetPositionY(1 + 0.65f);
        characterDecoration1.OnSplash();

        CharacterDecoration2 characterDecoration2 = (CharacterDecoration2) skinPool.characterDecoration2.Create();
        characterDecoration2.SetPositionY(this.GetPositionY() - 13);
        characterDecoration2.OnSplash();
      }
    }

    protected override void Update()
    {
      base.Update();

      // Drag rises with passes. With startDrag 1, finalDrag 2, numberPlate 11 and passCount 5, t =
      // 5/10 and drag is 1.5. Mathf.Lerp clamps t, so drag stays at finalDrag from numberPlate-1
      // passes on.
      float dragCoef = passCount;

      GetComponents().rigidBody.drag = Mathf.Lerp(startDrag, finalDrag,
        dragCoef / (controller.generator.components.plate.numberPlate - 1));

      if (pause.state || controller.state != Controller.State.GAME) return;

      // Gravity and non-kinematic physics switch on once the generator's index is above 0.
      if (controller.generator.components.plate.index > 0 && !GetComponents().rigidBody.useGravity)
      {
        GetComponents().rigidBody.useGravity = true;
        GetComponents().rigidBody.isKinematic = false;
      }

      UpdateContent();
    }

    protected override void LateUpdate()
    {
      base.LateUpdate();

      if (pause.state || controller.state != Controller.State.GAME)
        return;

      // Jumps queued by collisions in this physics step run here, after collision handling is
      // complete.
      if (jumpPending)
      {
        jumpPending = false;
        Jump();
      }

      // OnStageFinish runs once for each showStage request.
      if (showStage)
      {
        controller.screens.game.OnStageFinish();
        showStage = false;
      }
    }

    [Serializable]
    public struct Audio
    {
      public AudioSource
        splash1,
        splash2;
    }

    /// <summary>
    /// OnScore uses this to fire the boost tracking events once per boost; Jump, Reset and OnFinish
    /// set it back to NORMAL.
    /// </summary>
    private enum CharacterStatus
    {
      NORMAL,
      BOOST
    }
  }
}
