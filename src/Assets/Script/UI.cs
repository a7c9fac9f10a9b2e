/*
 * Runs the player's in-game screen layer: the stamina bar, item viewer, full-screen overlay
 * panels, floating texts, particle effects spawned on game objects, positional sound pools, camera
 * modes, fades and slow motion. setPlayer must run after a map creates its player, because OnGUI
 * does nothing until the player field is set; after that it refreshes the bar and item view on
 * every GUI event and starts the retry sequence when the player dies. Most timed effects are
 * coroutines on this component, so they stop if it is disabled. The fade panel and the single fade
 * handle are shared by every fade method.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component that other scripts reach, often through ManagerClass.Instance.playerUi, to show
/// feedback, play sounds and switch camera modes; most of its fields are scene references or
/// prefabs set in the inspector.
/// </summary>
public class UI : MonoBehaviour
{
    //기본 활성화 유아이
    public GameObject playerCharacter;
    public Player player;
    public Npc1 girlNpc;
    public GameObject stamina_bar;
    public GameObject died_panel;
    public GameObject fade_panel;
    public GameObject hunted_panel;
    public GameObject capture_panel;
    public GameObject pause_panel;
    public GameObject FindMonster_panel;
    public GameObject ItemView;
    public GameObject cam;
    /// <summary>
    /// Position in player.itemList shown by ItemView; itemViewNext changes it only within the list
    /// bounds, and ItemUse checks it again before use.
    /// </summary>
    private int ItemIndex;
    public GameObject action_ui;
    public GameObject frontSight;


    //몬서터 체력 및 정신력 바
    public GameObject hp_bar_monster;
    public GameObject revival_bar_monster;

    //데미지 텍스트
    public GameObject DamageText;

    public GameObject DialogueUi;
    public GameObject SkillUi;
    public GameObject ItemUi;

    //대화 유아이
    public GameObject dialogue_panel;
    public Text dialogue_text;

    //상태이상 스킬 효과
    public ParticleSystem BurnEffect;
    public ParticleSystem PoisonEffect;
    public ParticleSystem NetEffect;
    public ParticleSystem damageEffect2;
    public ParticleSystem invincibilityEffect;
    public ParticleSystem parryEffect;
    public ParticleSystem parryEffect2;
    public ParticleSystem smokeEffect;    
    public ParticleSystem timeEffect;
    public ParticleSystem timeEffect2;
    public ParticleSystem timeEffect3;
    //아이템 획득 표시
    public GameObject pickItem;
    /// <summary>
    /// True while a pickup text holds its slot; pickItemEffect waits on it so pickup texts start
    /// one after another.
    /// </summary>
    private bool pickItemEffectOn;

    //맵이동시 맵네임 이펙
    public GameObject mapName;

    //효과음

    public AudioSource[] callSound;
    public AudioSource[] breathSound;
    public AudioSource[] metalFootStepSound;
    public AudioSource[] sandFootStepSound;
    public AudioSource[] jumpSound;
    public AudioSource[] climbingLadderSound;
    public AudioSource[] wingSound;
    public AudioSource necklaceReadySound;
    public AudioSource necklaceReactionSound;
    public AudioSource teleportSound;
    public AudioSource timePortalSound;
    public AudioSource shieldSound;
    public AudioSource telepathySound;
    public AudioSource holdSound;
    public AudioSource summonPlayerSound;
    public AudioSource creepOriginalAttackSound;
    public AudioSource creepOriginalAttackReadySound;
    public AudioSource[] breathSound_girl; //호흡 소리 주인공 발소리와 겹침.
    public AudioSource[] reactionSound;

    // for Effect
    public ParticleSystem footPrintEffectLand;
    public ParticleSystem footPrintEffectWater;
    public ParticleSystem footPrintEffectConcrete;
    public ParticleSystem footPrintEffectSand;
    public ParticleSystem footPrintEffectMetal;
    public ParticleSystem footPrintEffectGrass;
    public ParticleSystem high_landingEffect;
    public ParticleSystem low_landingEffect;

    public AudioSource[] dialogue_demon;
    public AudioSource[] dialogue_female_light;
    public AudioSource[] dialogue_female_standard;
    public AudioSource[] dialogue_male_deep;
    public AudioSource[] dialogue_male_standard;
    public AudioSource[] dialogue_quick;
    public AudioSource[] dialogue_robot;
    public AudioSource[] dialogue_whisper;
    public AudioSource[] dialogue_clone;
    public AudioSource dialogue_action;


    public AudioSource captureLightSound;

    public AudioSource stoneCollisionRobotSound;

    public AudioSource flyPointLightSound;

    public AudioSource [] creepSound;
    public AudioSource creepExtinctionSound;
    public AudioSource creepRobotSound;

    public AudioSource slingShotPullRope;
    public AudioSource slingShotReleaseRope;
    
    /// <summary>
    /// /맵 로딩 
    /// </summary>
    public GameObject loading_ui;//로딩 창
    public GameObject loading_ui2;//알까기 로딩 창
   //숨소리 출력시.
    public ParticleSystem breath;
    /// <summary>
    /// Last breath source played; kept so a new breath starts only after this one stops. The next
    /// four fields do the same for their own sound groups.
    /// </summary>
    private AudioSource tmp_breath_audio;
    private AudioSource tmp_breath_girl_audio;
    private AudioSource tmp_metalFootStep_audio;
    private AudioSource tmp_sandFootStep_audio;
    private AudioSource tmp_climbingLadder_audio;
    public float lockOnDist = 15;

    /// <summary>
    /// Stops these ten single sources; sounds held in arrays and other single sources, such as the
    /// sling shot and portal sounds, keep playing.
    /// </summary>
    public void AllSfxSoundStop()
    {
        telepathySound.Stop();
        shieldSound.Stop();
        teleportSound.Stop();
        necklaceReactionSound.Stop();
        necklaceReadySound.Stop();
        holdSound.Stop();
        summonPlayerSound.Stop();
        creepOriginalAttackSound.Stop();
        creepOriginalAttackReadySound.Stop();
        captureLightSound.Stop();
 }
    
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Call after the map has spawned its player: it points the follow camera at the player, snaps
    /// it there, then rebuilds the inventory from the user's saved items.
    /// </summary>
    public void setPlayer()
    {
        playerCharacter = ManagerClass.Instance.currentGameInfo.currentMap.instance_player.gameObject;
        // Clears cinematic mode on the camera of the UI held by ManagerClass.Instance.playerUi,
        // not on this instance's cam field.
        ManagerClass.Instance.playerUi.GetComponent<UI>().cam.GetComponent<SmoothFollow>().isCinematic = false;
        cam.GetComponent<SmoothFollow>().target = playerCharacter.transform;
        cam.GetComponent<SmoothFollow>().Player =playerCharacter.transform;
        cam.transform.position = playerCharacter.transform.position;
        cam.GetComponent<SmoothFollow>().enabled = true;
        cam.GetComponent<SmoothFollow>().startSetCam(playerCharacter.transform);


        player = playerCharacter.GetComponent<Player>();
        // The list is rebuilt on every call, so only SubItem entries from User.UserItemList are
        // kept; items of other types are dropped from the player's list.
        player.itemList = new List<SubItem>(); //아이템 인벤토리 초기화
        foreach (var item in ManagerClass.Instance.GetComponent<User>().UserItemList)
        {
            if (item is SubItem)
            {
                player.itemList.Add(item as SubItem);
            }

        }
        // Hides overlays left over from the previous map or life.
        hunted_panel.SetActive(false);
        capture_panel.SetActive(false);
        action_ui.SetActive(false);
    }
    /// <summary>
    /// OnGUI can run more than once per frame, so this work repeats often; before setPlayer the
    /// player field is null and nothing runs.
    /// </summary>
    void OnGUI()
    {
        if (player)
        {
            barUpdate();

            // A step of 0 moves nothing but redraws the current item, so a changed count appears
            // on screen.
            itemViewNext(0);

            // GameOver runs on every GUI event while dead; retryEffectOn makes sure only one retry
            // sequence starts.
            if (player.IsDead)
            {
                GameOver();
            }
        }
        else
        {

        }
    }

    private void barUpdate()
    {
        // Slider expects a 0 to 1 ratio, e.g. 30 stamina of 120 max gives 0.25.
        float current_stamina = player.current_stamina / player.max_stamina;
        stamina_bar.GetComponent<Slider>().value = current_stamina;//0~1
    }

    /// <summary>
    /// Moves the selection by x only when the result is a valid index; with 3 items at index 2, x =
    /// 1 gives 3 and nothing changes. An empty list leaves the view as it was.
    /// </summary>
    public void itemViewNext(int x)
    {
        if ((ItemIndex + x >= 0) && (ItemIndex + x < player.itemList.Count))
        {
            ItemIndex = ItemIndex + x;
            var item = player.itemList[ItemIndex];
            ItemView.GetComponentInChildren<Image>().sprite = item.image;
            ItemView.GetComponentInChildren<Text>().text = item.name + " " + item.count;
        }
    }
    /// <summary>
    /// Guards the index in case the list shrank, and skips items whose count is 0.
    /// </summary>
    public void ItemUse()
    {
        if (ItemIndex < 0 || ItemIndex >= player.itemList.Count)
            return;
        var item = player.itemList[ItemIndex];
        if (item.count > 0)
            item.Use(player);
    }

    public void TargetMonsterFind()
    {
        
    }

    /// <summary>
    /// Each time the UI is enabled, these four overlays start fully transparent and hidden, so
    /// their fade-in coroutines begin from alpha 0.
    /// </summary>
    private void OnEnable()
    {
        died_panel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        died_panel.SetActive(false);

        FindMonster_panel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        FindMonster_panel.SetActive(false);

        hunted_panel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        hunted_panel.SetActive(false);

        capture_panel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        capture_panel.SetActive(false);
    }

    /// <summary>
    /// Runs when the UI object is disabled, e.g. after Escape deactivates playerUi.
    /// </summary>
    private void OnDisable()
    {
        //Destroy 팝업항목은 맵이동시 사라짐.
        foreach (var g in GameObject.FindGameObjectsWithTag("popup"))
            Destroy(g);

        // Stops looping or long effect sounds so they don't keep playing once the UI is gone.
        AllSfxSoundStop();
    }

    /// <summary>
    /// Set by RetryEffect and cleared by ReTry; it blocks repeat retry sequences while the player
    /// stays dead.
    /// </summary>
    public bool retryEffectOn=false;
    /// <summary>
    /// Clears the dead state and the guard first, then asks the current game info to reset the map.
    /// </summary>
    public void ReTry()
    {
        //맵 리셋으로 변경.
        player.IsDead = false;
        retryEffectOn= false;
        ManagerClass.Instance.currentGameInfo.ReTryGame();
    }
    
    public void GameOver()
    {
        if (!retryEffectOn)//RetryEffectOn
        {
            // Leaves aiming view first so the fade and reset start from the normal follow camera.
            GunCamOn(false, null);//카메라 되돌리기.
            StartCoroutine(RetryEffect());
        }

    }
    IEnumerator RetryEffect()
    {
        retryEffectOn = true;
        // Fades to black over 1 second with no delay; FadeOutEffect2 does not stop a fade already
        // running.
        FadeOutEffect2(new Color(0, 0, 0), 1, 0);
        // The 2 second wait covers the 1 second fade plus a second of full black before the reset.
        yield return new WaitForSeconds(2);
        ReTry();
        yield return null;
    }
    public void uiMapNameEffect(string name)//맵명 출력
    {
        StartCoroutine(mapNameEffect(name));
    }
    IEnumerator mapNameEffect(string name)
    {
        // The copy is centered under this UI, then waits 0.1 s before it is shown.
        var tmp = Instantiate(mapName);
        tmp.gameObject.transform.SetParent(this.transform);
        tmp.GetComponent<Text>().rectTransform.position = new Vector3(0, 0, 0);
        tmp.GetComponent<Text>().rectTransform.localPosition = new Vector3(0, 0, 0);

        yield return new WaitForSeconds(0.1f);
        tmp.gameObject.SetActive(true);
        tmp.GetComponent<Text>().text = string.Empty;

        // Reveals the name from its last letter backward, one letter every 0.2 s; for "Cave" the
        // text runs "e", "ve", "ave", "Cave". An empty name skips straight to the fade.
        for (int i = name.Length - 1; i >= 0; i--)
        {
            yield return new WaitForSeconds(0.2f);
            tmp.GetComponent<Text>().text = name.Substring(i);
        }

        // 50 steps of 0.02 alpha take text and child image from full to 0 in about 1 second, then
        // the copy is destroyed.
        for (int i = 0; i < 50; i++)
        {
            tmp.GetComponent<Text>().color = tmp.GetComponent<Text>().color - new Color(0, 0, 0, 0.02f);
            tmp.GetComponentInChildren<Image>().color = tmp.GetComponentInChildren<Image>().color - new Color(0, 0, 0, 0.02f);
            yield return new WaitForSeconds(0.02f);
        }
        Destroy(tmp.gameObject);
        yield return null;
    }
    public void uiPickItemEffect(string name)//획득 아이템 출력
    {
        StartCoroutine(pickItemEffect(name));
    }
    /// <summary>
    /// Queues pickup messages: each coroutine polls every 0.1 s until no other message holds the
    /// flag.
    /// </summary>
    IEnumerator pickItemEffect(string name)
    {
        while (pickItemEffectOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        pickItemEffectOn = true;
        var item_text = Instantiate(pickItem);
        item_text.gameObject.transform.SetParent(this.transform);
        item_text.GetComponent<Text>().rectTransform.position = new Vector3(0, 0, 0);
        item_text.GetComponent<Text>().rectTransform.localPosition = new Vector3(0, 0, 0);
        // The text is set before the object is shown, so the first visible frame already has the
        // item name.
        item_text.GetComponent<Text>().text = "Take " + name;
        yield return new WaitForSeconds(0.1f);
        item_text.gameObject.SetActive(true);
        Debug.Log(name);
        // Over 50 steps the text fades by 0.02 each and rises 1 unit, 50 units in all, over about
        // a second.
        for (int i = 0; i < 50; i++)
        {
            item_text.GetComponent<Text>().color = item_text.GetComponent<Text>().color - new Color(0, 0, 0, 0.02f);
            item_text.GetComponent<Text>().rectTransform.localPosition = item_text.GetComponent<Text>().rectTransform.localPosition + new Vector3(0, 1, 0);
            yield return new WaitForSeconds(0.02f);
            // The slot is freed halfway through, at step 25, so the next queued message starts
            // while this one is still fading out.
            if (i == 25)
            {
                pickItemEffectOn = false;
            }
        }
        Destroy(item_text.gameObject);
        yield return null;
    }

    //헌팅당했을시 출력
    public void uiHuntedEffect()
    {
        // The panel is reset to transparent before the coroutine raises it.
        hunted_panel.SetActive(true);
        hunted_panel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        StartCoroutine(HuntedEffect());
    }
    /// <summary>
    /// Nine steps of 0.1 alpha reach 0.9 over 1.8 s, nine more bring it back to 0, then the panel
    /// hides; about 3.6 s in all. CaptureEffect and FindMonster below work the same way on their
    /// own panels.
    /// </summary>
    IEnumerator HuntedEffect()
    {
        hunted_panel.SetActive(true);
        for (int i = 0; i < 9; i++)
        {
            hunted_panel.GetComponent<Image>().color = hunted_panel.GetComponent<Image>().color + new Color(0, 0, 0, 0.1f);
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < 9; i++)
        {
            hunted_panel.GetComponent<Image>().color = hunted_panel.GetComponent<Image>().color - new Color(0, 0, 0, 0.1f);
            yield return new WaitForSeconds(0.2f);
        }
        hunted_panel.SetActive(false);
        yield return null;
    }

    //포획상태일시 출력
    public void uiCaptureEffect()
    {
        // Same reset as the hunted panel, then the same fade in and out timing.
        capture_panel.SetActive(true);
        capture_panel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        StartCoroutine(CaptureEffect());
    }
    IEnumerator CaptureEffect()
    {
        capture_panel.SetActive(true);
        for (int i = 0; i < 9; i++)
        {
            capture_panel.GetComponent<Image>().color = capture_panel.GetComponent<Image>().color + new Color(0, 0, 0, 0.1f);
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < 9; i++)
        {
            capture_panel.GetComponent<Image>().color = capture_panel.GetComponent<Image>().color - new Color(0, 0, 0, 0.1f);
            yield return new WaitForSeconds(0.2f);
        }
        capture_panel.SetActive(false);
        yield return null;
    }

    //크리쳐 찾았을시 화면 출력
    public void uiFindMonster()
    {
        // Same reset as the hunted panel, then the same fade in and out timing.
        FindMonster_panel.SetActive(true);
        FindMonster_panel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        StartCoroutine(FindMonster());
    }
    IEnumerator FindMonster()
    {
        FindMonster_panel.SetActive(true);
        for (int i = 0; i < 9; i++)
        {
            FindMonster_panel.GetComponent<Image>().color = FindMonster_panel.GetComponent<Image>().color + new Color(0, 0, 0, 0.1f);
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < 9; i++)
        {
            FindMonster_panel.GetComponent<Image>().color = FindMonster_panel.GetComponent<Image>().color - new Color(0, 0, 0, 0.1f);
            yield return new WaitForSeconds(0.2f);
        }
        FindMonster_panel.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Hides the action prompt, hands exit to the current game info, then deactivates playerUi,
    /// which runs OnDisable if that object is this UI.
    /// </summary>
    public void Escape()
    {
        action_ui.SetActive(false);
            ManagerClass.Instance.currentGameInfo.ExitGame();
            ManagerClass.Instance.playerUi.SetActive(false);
    }

    //데미지 텍스트, 몬스터 이펙트

    IEnumerator stateText(string text, Vector3 position)
    {

        // Screen position is taken from Camera.main; the text is parented to this UI so it draws
        // on the canvas.
        Vector3 tmp_V = Camera.main.WorldToScreenPoint(position);
        GameObject tmp_text = Instantiate(DamageText);


        tmp_text.gameObject.transform.SetParent(this.transform);
        tmp_text.transform.position = tmp_V;
        tmp_text.SetActive(true);
        tmp_text.transform.localScale = new Vector3(0, 0, 0);
        tmp_text.GetComponent<Text>().text = text;


        // Grows from scale 0 to 1 in 10 steps of 0.1, each 0.02 s apart.
        for (int i = 0; i < 10; i++)
        {
            tmp_text.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }

        // Drifts only upward: movY is between 0 and 2, so after 24 steps the text sits up to 48
        // pixels above the point.
        float movX = 0;
        float movY = Random.Range(0f, 2f);
        for (int i = 0; i < 25; i++)
        {
            // The world point is projected again on each step, so the text follows the target on
            // screen while the camera moves; 25 steps of 0.04 alpha fade it to 0.
            tmp_text.transform.position = Camera.main.WorldToScreenPoint(position) + new Vector3(movX * i, movY * i, 0);
            tmp_text.GetComponent<Text>().color = tmp_text.GetComponent<Text>().color - new Color(0, 0, 0, 0.04f);
            yield return new WaitForSeconds(0.02f);
        }
        Destroy(tmp_text);

    }

    /// <summary>
    /// Starts a smoke effect on obj that is removed early if obj becomes inactive.
    /// </summary>
    public void CreateSmoke(GameObject obj)//Make An Effect anywhere
    {
        StartCoroutine(CreateSmokeEffect(obj));
    }


    /// <summary>
    /// MyParticle's play_end_destory flag is set so the effect can remove itself when it finishes;
    /// the loop polls every 0.1 s until the effect is gone.
    /// </summary>
    IEnumerator CreateSmokeEffect(GameObject obj)
    {
        ParticleSystem tmp_SmokeEffect = Instantiate(smokeEffect);
        tmp_SmokeEffect.transform.SetParent(obj.transform);
        tmp_SmokeEffect.transform.position = obj.transform.position;
        tmp_SmokeEffect.GetComponent<MyParticle>().play_end_destory = true;
        // Unity's null check turns true once the effect object has been destroyed, which ends the
        // loop.
        while (tmp_SmokeEffect != null)
        {
            // When obj is switched off, the smoke is destroyed at once instead of waiting for it
            // to finish.
            if (!obj.active)
            {
                Destroy(tmp_SmokeEffect.gameObject);
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;

    }

    /// <summary>
    /// Parented to obj, so the effect moves with it; versions 2 and 3 below are placed at obj's
    /// position but not parented.
    /// </summary>
    public void CreateTimeMachineEffect(GameObject obj)//Make An Effect anywhere
    {
        ParticleSystem tmp_timeEffect = Instantiate(timeEffect);
        tmp_timeEffect.transform.SetParent(obj.transform);
        tmp_timeEffect.transform.position = obj.transform.position;
        tmp_timeEffect.GetComponent<MyParticle>().play_end_destory = true;
    }
    public void CreateTimeMachineEffect2(GameObject obj)//Make An Effect anywhere
    {
        ParticleSystem tmp_timeEffect = Instantiate(timeEffect2);
        tmp_timeEffect.transform.position = obj.transform.position;
        tmp_timeEffect.GetComponent<MyParticle>().play_end_destory = true;
    }

    public void CreateTimeMachineEffect3(GameObject obj)//Make An Effect anywhere
    {
        ParticleSystem tmp_timeEffect = Instantiate(timeEffect3);
        tmp_timeEffect.transform.position = obj.transform.position;
        // Each child renderer's material is assigned in turn, so only the last one found remains;
        // with no renderers the effect keeps its own material.
        var objs = obj.GetComponentsInChildren<Renderer>();
        foreach(var childObj in objs)
            tmp_timeEffect.GetComponent<Renderer>().material = childObj.material;
        
        tmp_timeEffect.GetComponent<MyParticle>().play_end_destory = true;
    }


    /// <summary>
    /// Left unparented, so the spark stays where the parry happened; CreateParryEffect2 parents its
    /// effect to obj.
    /// </summary>
    public void CreateParryEffect(GameObject obj)//Make An Effect anywhere
    {
        ParticleSystem tmp_parryEffect = Instantiate(parryEffect);
        tmp_parryEffect.transform.position = obj.transform.position;
        tmp_parryEffect.GetComponent<MyParticle>().play_end_destory = true;
    }
    public void CreateParryEffect2(GameObject obj)//Make An Effect anywhere
    {
        ParticleSystem tmp_parryEffect = Instantiate(parryEffect2);
        tmp_parryEffect.transform.SetParent(obj.transform);
        tmp_parryEffect.transform.position = obj.transform.position;
        tmp_parryEffect.GetComponent<MyParticle>().play_end_destory = true;
    }



    public void CreateStateText(string text, Vector3 position)
    {
        StartCoroutine(stateText(text, position));
    }
    /// <summary>
    /// The offset is set before parenting; SetParent keeps the world position by default, so the
    /// effect stays 1 unit above obj. Poison and net below do the same.
    /// </summary>
    public void CreateBurnEffect(GameObject obj)
    {
        ParticleSystem tmp_burnEffect = Instantiate(BurnEffect);
        tmp_burnEffect.transform.position = obj.transform.position + new Vector3(0, 1, 0);
        tmp_burnEffect.transform.SetParent(obj.transform);
        tmp_burnEffect.GetComponent<MyParticle>().play_end_destory = true;
    }
    public void CreatePoisonEffect(GameObject obj)
    {
        ParticleSystem tmp_poisonEffect = Instantiate(PoisonEffect);

        tmp_poisonEffect.transform.position = obj.transform.position + new Vector3(0, 1, 0);
        tmp_poisonEffect.transform.SetParent(obj.transform);
        tmp_poisonEffect.GetComponent<MyParticle>().play_end_destory = true;
    }
    public void CreateNetEffect(GameObject obj)
    {
        ParticleSystem tmp_netEffect = Instantiate(NetEffect);
        tmp_netEffect.transform.position = obj.transform.position + new Vector3(0, 1, 0);
        
        tmp_netEffect.transform.SetParent(obj.transform);
        tmp_netEffect.GetComponent<MyParticle>().play_end_destory = true;
    }
    public void CreateDamageTextEffect(float damage, Vector3 position)
    {
        StartCoroutine(DamageTextEffect(damage, position));
    }


    //숨소리 출력

    public void breathEffect(Transform t)
    {
        
        // A new breath starts only when none has played yet or the last one has stopped, so calls
        // every frame don't layer sounds.
        if (tmp_breath_audio == null)
        {
            // Integer Random.Range excludes its upper bound, so this picks index 0, 1 or 2 and the
            // array needs at least three sources.
            tmp_breath_audio = breathSound[Random.Range(0, 3)];
            // Moves the pooled AudioSource itself, so the sound comes from the breather's
            // position.
            tmp_breath_audio.transform.position = t.position;
            tmp_breath_audio.Play();
        }
        else if (!tmp_breath_audio.isPlaying) //////여기서 안플레이일때/ 
        {
            tmp_breath_audio = breathSound[Random.Range(0, 3)];
            tmp_breath_audio.transform.position = t.position;
            tmp_breath_audio.Play();
        }
    }
    public void breath_girl_Effect(Transform t)
    {

        // Same rule as breathEffect, using its own tracked source so both breaths can play at
        // once.
        if (tmp_breath_girl_audio == null)
        {
            tmp_breath_girl_audio = breathSound_girl[Random.Range(0, 3)];
            tmp_breath_girl_audio.transform.position = t.position;
            tmp_breath_girl_audio.Play();
        }
        else if (!tmp_breath_girl_audio.isPlaying)//여기서 안플레이일때/ 
        {
            tmp_breath_girl_audio = breathSound_girl[Random.Range(0, 3)];
            tmp_breath_girl_audio.transform.position = t.position;
            tmp_breath_girl_audio.Play();
        }
    }
    public void metalFootStep_audioEffect(Vector3 pos)
    {
        if (tmp_metalFootStep_audio == null)
        {
            // The first step picks from indices 0 to 2, later steps from 0 to 24, so the array
            // must hold at least 25 sources once the first clip ends.
            tmp_metalFootStep_audio = metalFootStepSound[Random.Range(0, 3)];
            tmp_metalFootStep_audio.transform.position = pos;
            tmp_metalFootStep_audio.Play();
        }
        else if (!tmp_metalFootStep_audio.isPlaying) //여기서 안플레이일때/ 
        {
            tmp_metalFootStep_audio = metalFootStepSound[Random.Range(0, 25)];
            tmp_metalFootStep_audio.transform.position = pos;
            tmp_metalFootStep_audio.Play();
        }
    }
    public void sandFootStep_audioEffect(Vector3 pos)
    {

        if (tmp_sandFootStep_audio == null)
        {
            // The first step picks from 0 to 2, later steps from 0 to 11, so the array needs at
            // least 12 sources.
            tmp_sandFootStep_audio = sandFootStepSound[Random.Range(0, 3)];
            tmp_sandFootStep_audio.transform.position = pos;
            tmp_sandFootStep_audio.Play();
        }
        else if (!tmp_sandFootStep_audio.isPlaying)//여기서 안플레이일때/ 
        {
            tmp_sandFootStep_audio = sandFootStepSound[Random.Range(0, 12)];
            tmp_sandFootStep_audio.transform.position = pos;
            tmp_sandFootStep_audio.Play();
        }
    }
    public void climbingLadder_audioEffect(Vector3 pos)
    {

        if (tmp_climbingLadder_audio == null)
        {
            // Both branches pick from indices 0 to 3, so four sources are needed.
            tmp_climbingLadder_audio = climbingLadderSound[Random.Range(0, 4)];
            tmp_climbingLadder_audio.transform.position = pos;
            tmp_climbingLadder_audio.Play();
        }
        else if (!tmp_climbingLadder_audio.isPlaying)//여기서 안플레이일때/ 
        {
            tmp_climbingLadder_audio = climbingLadderSound[Random.Range(0, 4)];
            tmp_climbingLadder_audio.transform.position = pos;
            tmp_climbingLadder_audio.Play();
        }
    }
    /// <summary>
    /// Placed at obj's position without parenting, so it stays where the hit landed.
    /// </summary>
    public void CreateDamageEffect2(GameObject obj)
    {
        ParticleSystem tmp_damageEffect = Instantiate(damageEffect2);
        tmp_damageEffect.transform.position = obj.transform.position;
        tmp_damageEffect.GetComponent<MyParticle>().play_end_destory = true;
    }



    public void CreateInvincibilityEffect(GameObject obj, float time)//몬스터
    {
        StartCoroutine(InvincibilityEffect(obj, time));
    }
    /// <summary>
    /// The effect stays on obj for time seconds, then is marked to destroy itself and stopped, so
    /// new particles stop while live ones finish.
    /// </summary>
    IEnumerator InvincibilityEffect(GameObject obj, float time)
    {
        ParticleSystem tmp_invincibilityEffect = Instantiate(invincibilityEffect);
        tmp_invincibilityEffect.transform.position = obj.transform.position + new Vector3(0, 1, 0);
        tmp_invincibilityEffect.transform.SetParent(obj.transform);
        yield return new WaitForSeconds(time);
        tmp_invincibilityEffect.GetComponent<MyParticle>().play_end_destory = true;
       
        tmp_invincibilityEffect.Stop();
        yield return null;
    }

    //데미지 텍스트, 몬스터 이펙트

    IEnumerator DamageTextEffect(float damage, Vector3 position)
    {

        // Same pop-in and fade as stateText, but the text shows the damage number.
        Vector3 tmp_V = Camera.main.WorldToScreenPoint(position);
        GameObject tmp_text = Instantiate(DamageText);


        tmp_text.gameObject.transform.SetParent(this.transform);
        tmp_text.transform.position = tmp_V;
        tmp_text.SetActive(true);
        tmp_text.transform.localScale = new Vector3(0, 0, 0);
        tmp_text.GetComponent<Text>().text = damage.ToString();
        for (int i = 0; i < 10; i++)
        {
            tmp_text.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);

            yield return new WaitForSeconds(0.02f);
        }

        // Both axes are random between -2 and 2, so each number drifts in its own direction, up to
        // 48 pixels per axis over 25 steps.
        float movX = Random.Range(-2f, 2f);
        float movY = Random.Range(-2f, 2f);
        for (int i = 0; i < 25; i++)
        {
            tmp_text.transform.position = Camera.main.WorldToScreenPoint(position) + new Vector3(movX * i, movY * i, 0);
            tmp_text.GetComponent<Text>().color = tmp_text.GetComponent<Text>().color - new Color(0, 0, 0, 0.04f);


            yield return new WaitForSeconds(0.02f);
        }
        Destroy(tmp_text);

    }

    /// <summary>
    /// Gives about a 30% chance per child renderer to take stain_material; renderers with a
    /// TrailRenderer or ParticleSystem on their object are skipped. It finishes within one frame.
    /// </summary>
    IEnumerator stainEffect(Material stain_material, float time, GameObject obj)
    {

        foreach (var r in obj.GetComponentsInChildren<Renderer>())/////렌더러 수정
        {
            if (r.gameObject.GetComponent<TrailRenderer>())
                continue;
            if (Random.Range(0f, 100f) < 30 && r.gameObject.GetComponent<ParticleSystem>() == null)
                r.material = stain_material;

        }
        yield return null;
    }
    /// <summary>
    /// Turning aiming on shows the crosshair and gives SmoothFollow the transform to aim from;
    /// turning it off hides the crosshair and clears that transform.
    /// </summary>
    public void GunCamOn(bool on, Transform gunCamTr)
    {
        if (on)
        {
            frontSight.SetActive(true);
            cam.GetComponent<SmoothFollow>().gunCam = true;
            cam.GetComponent<SmoothFollow>().gunCamTr = gunCamTr;
        }
        else
        {
            frontSight.SetActive(false);
            cam.GetComponent<SmoothFollow>().gunCam = false;
            cam.GetComponent<SmoothFollow>().gunCamTr = null;
        }
    }
    public void OnSkillUi()
    {
        SkillUi.SetActive(true);
    }
    public void OnItemUi()
    {
        ItemUi.SetActive(true);
    }
    //시네마틱모드 (카메라 고정,유저 제어권 차단)
    public void CinematicMode(bool cinematic, Transform starCamtr, Transform camTr, Transform camTarget, float speed)
    {
        if (starCamtr)
        {
            cam.GetComponent<SmoothFollow>().startSetCam(starCamtr);
        }
        cam.GetComponent<SmoothFollow>().isCinematic = cinematic;
        cam.GetComponent<SmoothFollow>().Player = camTr;
        cam.GetComponent<SmoothFollow>().target = camTarget;
        cam.GetComponent<SmoothFollow>().CinematicModeCamSpeed = speed;
        // Stamina bar on the playerUi's UI hides during cinematics and comes back when cinematic
        // is false.
        ManagerClass.Instance.playerUi.GetComponent<UI>().stamina_bar.SetActive(!cinematic);
        cam.GetComponent<SmoothFollow>().resetHeightAndDist();
        if (player)
        {
            // Input is blocked while cinematic, and stays blocked on exit if the skill menu's
            // skill3 is still active.
            player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = !cinematic;
            if (ManagerClass.Instance.playerUi.GetComponent<UI>().SkillUi.GetComponent<SkillMenu>().skill3.gameObject.activeSelf)
            {
                player.gameObject.GetComponent<ThirdPersonUserControl>().actionEnable = false;
            }
        }
    }

    /// <summary>
    /// Only FadeInEffect and FadeOutEffect stop this handle before starting a new fade;
    /// FadeOutEffect2 overwrites it, leaving any earlier fade running untracked.
    /// </summary>
    private Coroutine fade; // 지금 진행 중인 페이드

    public void FadeInEffect(Color color, float time,float time2)
    {

        if (fade != null)
            StopCoroutine(fade);
        fade = StartCoroutine(FadeIn(color, time,time2));
        
    }

    /// <summary>
    /// The panel is fully opaque, holds for time2 seconds, then clears. With time 1 or more it
    /// takes 100 steps of 0.01 alpha, each time/100 apart, e.g. time 2 gives 0.02 s steps; shorter
    /// times use 10 steps of 0.1, e.g. 0.5 gives 0.05 s steps.
    /// </summary>
    IEnumerator FadeIn(Color color, float time,float time2)
    {
        float color_time=0;
        fade_panel.SetActive(true);
        fade_panel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 1);
        Debug.Log("fadeinTime:"+time+"/"+time2);
        yield return new WaitForSeconds(time2);
        Debug.Log("fadeinTime-end:" + time + "/" + time2);
        if (time>= 1)
        {
            color_time = time / 100;
            for (int i = 0; i < 100; i++)
            {
                fade_panel.GetComponent<Image>().color = fade_panel.GetComponent<Image>().color - new Color(0, 0, 0, 0.01f);
                yield return new WaitForSeconds(color_time);
            }
        }
        else
        {
            color_time = time / 10;
            for (int i = 0; i < 10; i++)
            {
                fade_panel.GetComponent<Image>().color = fade_panel.GetComponent<Image>().color - new Color(0, 0, 0, 0.1f);
                yield return new WaitForSeconds(color_time);
            }
        }
        // Hiding the panel after it reaches alpha 0 keeps it from blocking clicks.
        fade_panel.SetActive(false);
        yield return null;
    }
    public void FadeOutEffect(Color color, float time,float time2)
    {
        if (fade != null)
            StopCoroutine(fade);
        fade = StartCoroutine(FadeOut(color, time,time2));
    }
    public void FadeOutEffect2(Color color, float time,float time2)
    {

        fade = StartCoroutine(FadeOut(color, time,time2));
    }

    /// <summary>
    /// Mirror of FadeIn: it starts transparent and rises to opaque with the same step rule, and the
    /// panel is left shown so the screen stays covered.
    /// </summary>
    IEnumerator FadeOut(Color color, float time,float time2)
    {
        float color_time = 0;
        fade_panel.SetActive(true);
        fade_panel.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
        yield return new WaitForSeconds(time2);
        if (time >= 1)
        {
            color_time = time / 100;
            for (int i = 0; i < 100; i++)
            {
                fade_panel.GetComponent<Image>().color = fade_panel.GetComponent<Image>().color + new Color(0, 0, 0, 0.01f);
                yield return new WaitForSeconds(color_time);
            }
        }
        else
        {
            color_time = time / 10;
            for (int i = 0; i < 10; i++)
            {
                fade_panel.GetComponent<Image>().color = fade_panel.GetComponent<Image>().color + new Color(0, 0, 0, 0.1f);
                yield return new WaitForSeconds(color_time);
            }
        }
        yield return null;
    }
    public void SlowMotion(float time)
    {
        StartCoroutine(SlowMotionTime(time));
    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so at 0.05 scale time*0.1 scaled seconds last time*2 real
    /// seconds; SlowMotion(1) slows for 2 real seconds. Fades running then slow down too. The scale
    /// is then set to 1, not to any earlier value.
    /// </summary>
    IEnumerator SlowMotionTime(float time)
    {
        Time.timeScale= 0.05f;
        yield return new WaitForSeconds(time*0.1f);
        Time.timeScale = 1;
        yield return null;
    }
}
