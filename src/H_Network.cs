/*
 * Runs the game's Photon multiplayer layer: it connects to a chosen cloud region, joins or creates
 * rooms, runs a small chat, and streams ship state between clients. Unity calls Update every
 * frame, and Update steps MyFixedUpdate on its own cadence. MyFixedUpdate fades the chat, drives
 * auto-find, refreshes the status, retries lost connections and sends the two periodic ship
 * broadcasts. Photon callbacks such as OnJoinedRoom and OnDisconnectedFromPhoton switch the panels
 * and reset the shared player-name list. The [PunRPC] methods apply what other clients send,
 * finding ships by UniqueID in Ship.ShipsArray and Ship.MapShipsArray. Every send goes through the
 * static photonView captured in Start, and tournament mode connects with a "t"-suffixed game
 * version.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Linq;
using Assets.GameClients;

public class H_Network : MonoBehaviour
{
    /// <summary>
    /// Picks the tournament room size and the "t"-suffixed game version for every connect.
    /// ToggleTournament sets it only inside its black-screen callback, so it is still false until
    /// that callback runs.
    /// </summary>
    public static bool TournamentMode = false;
    /// <summary>
    /// While true, the own ship is hidden and marked defeated. MyFixedUpdate then sends neither the
    /// own ship nor the AI ships in either broadcast.
    /// </summary>
    public static bool TournamentSpectator = false;

    /// <summary>
    /// Token inside the localized failure messages. It is replaced with FormatedRoomName, so the
    /// quoted room name appears in the chat line.
    /// </summary>
    private const string RoomNameReplaceKey = "<room_name>";
    /// <summary>
    /// Room visibility used by both room-creating fallbacks. Toggle_openToPublic also pushes it to
    /// the current room while joined.
    /// </summary>
    public static bool MUL_OPEN_GAME = true;
    /// <summary>
    /// When set, OnConnectedToPhoton arms TimeToConnect. MyFixedUpdate counts it down and starts a
    /// random join when it reaches zero.
    /// </summary>
    public static bool MUL_AUTOFIND = false;
    /// <summary>
    /// Sent as the last Shp argument for the own ship. A receiver getting true never adds 100 to
    /// the sender's fraction index.
    /// </summary>
    public static bool MUL_ALL_ALLY = false;
    /// <summary>
    /// True after BTN_JoinRandomGme and false after JoinOrCreate. It picks the JoinedTo label and
    /// hides OpenPublicBtn after a random join.
    /// </summary>
    private static bool LastJoinToRandom = false;
    /// <summary>
    /// Set in OnJoinedRoom and cleared in OnLeftRoom; other code can read it without asking Photon.
    /// </summary>
    public static bool InRoom = false;
    public GameObject Tournament_V;
    /// <summary>
    /// Collects frame time for Update. Each time it passes fixedUpdateTime, that amount is taken
    /// off and MyFixedUpdate runs once.
    /// </summary>
    private float fixedTimer;
    /// <summary>
    /// The master client sends torn1 and torn2 rotations every first-broadcast tick, and
    /// Torn1/Torn2 apply them on the other clients.
    /// </summary>
    public Tornado torn1;
    public Tornado torn2;
 

    public Text StatusText;
    public GameObject MAIN_button;
    public GameObject MAIN_button_region;
    public GameObject MAIN_List;
    public GameObject FIRST_PANEL;
    public GameObject AutoFindON;
    public GameObject ANYGAME;
    public Text JoinedTo;
    public GameObject ON_openpublic;
    public GameObject ON_allies;
    public GameObject ON_alliesBTN;

    public GameObject ON_Spactator;
    public GameObject ON_SpactatorBTN;

    public GameObject OpenPublicBtn;
    /// <summary>
    /// Slot 0 holds the local name, set in OnJoinedRoom. Slots 1 to 10 hold other players' names,
    /// filled by the Shp RPC and wiped on every join, leave or disconnect.
    /// </summary>
    public static string[] PlayersNameList = new string[11];
    public Text players_name;
    public GameObject LOADING;
    public GameObject PRIVATE;
    public Button joinOrCreate;
    public InputField RoomName;
    private float TimeToConnect;
    public GameObject Offline;
    public GameObject NewChatBG;
    public Text NewChatText;
    public InputField NewChatInput;

    public GameObject OtherShipOnMap_Prefab; //префаб корабля противника/игрока на карте

  

    /// <summary>
    /// Assigned in Awake; FormatedRoomName and ToggleTournament reach their panels through it.
    /// </summary>
    public static H_Network singletone;
    /// <summary>
    /// Not assigned in this class, yet the Collosus RPC calls PutCollosus on it. It must be set
    /// before such an RPC arrives.
    /// </summary>
    public static ColossusAttack SynchronizeIT_collosus; //базы сцепка
    

    //переменные настроек
    public string GameVersion;

    /// <summary>
    /// Cast to byte when creating or joining a room. Values must stay in 0–255, because the cast
    /// keeps only the low byte: 300 becomes 44.
    /// </summary>
    public int Room_Players_Max = 0;
    public int Room_Players_MaxTournament = 0;
    /// <summary>
    /// Seconds between automatic reconnection attempts. ReconnectTimer grows by Time.fixedDeltaTime
    /// on each MyFixedUpdate call.
    /// </summary>
    public float ReconectrFrequencySec = 0f; //авторедконнект
    
    /// <summary>
    /// The first broadcast fires once SendTimer1 is strictly above this value. It carries the dev
    /// pings, the tornado rotations and the full Shp description of each ship.
    /// </summary>
    public float SendDataFrequency1 = 0f; //через сколько секунд отправлять данные по ВЫЖИВШИМ+, я тут же синхронизирую
    private float SendTimer1 = 0f;
    /// <summary>
    /// The second broadcast fires once SendTimer2 is strictly above this value. It carries the
    /// lighter ShpHPcrd update: position, HP, speed, boarding state and artefacts.
    /// </summary>
    public float SendDataFrequency2 = 0f; //через сколько секунд отправлять данные по УБИТЫМ+, я тут же синхронизирую
    private float SendTimer2 = 0f; //через сколько секунд отправлять данные по УБИТЫМ+, я тут же синхронизирую
    /// <summary>
    /// Static so the static senders can use it. Start fills it, so any RPC sent before Start runs
    /// has no view to go through.
    /// </summary>
    private static PhotonView photonView; //фотонвью даёшь - сдох

    /// <summary>
    /// Attempts left for the reconnect loop. It is reset to 3 by tournament toggles and by a
    /// reachable network, and set to 1 while the tutorial forces a disconnect.
    /// </summary>
    public static int Reconnect_Probes = 3; //попытки авторедконнекта

    //главные переменные
    private float timer;
    /// <summary>
    /// Seconds until the chat box hides. MyFixedUpdate counts it down only while the input field is
    /// hidden; incoming messages restart it at 5 or 7.
    /// </summary>
    private float ChatHideTimer;
    /// <summary>
    /// Spacing between MyFixedUpdate calls; 0.02 gives at most 50 calls a second.
    /// </summary>
    [SerializeField] float fixedUpdateTime = 0.02f;
    /// <summary>
    /// Starts at 5, so the first reconnect fires at once when ReconectrFrequencySec is below 5.
    /// </summary>
    private float ReconnectTimer = 5f; //таймер перед реконнектом авторедконнекта

    /// <summary>
    /// Recorded on Return key-down. It tells whether a message or result window was open, so the
    /// key-up that closes that window does not also open or send chat.
    /// </summary>
    private bool WindowQuestWhenStartEnter;


    //регионы
    public GameObject RegionList;
    public Text RegionText;
    /// <summary>
    /// A region code waiting to be used by OnDisconnectedFromPhoton; -1 means none. ChangeRegion
    /// sets it just before it disconnects.
    /// </summary>
    private int SelectAnotherRegion = -1;
    /// <summary>
    /// Region code: 0 means best cloud server, then 1 EU, 2 US, 3 AU, 4 Asia, 5 JP. The same code
    /// drives the label in Start and ChangeRegion and the reconnect choice in MyFixedUpdate.
    /// </summary>
    public static int RegionSaved = 0;

    /// <summary>
    /// Wraps the typed room name in single quotes: abc becomes 'abc'.
    /// </summary>
    public string FormatedRoomName
    {
        get
        {
            return '\'' + singletone.RoomName.text + '\'';
        }
    }

    public void TournInfoMsg()
    {
        H_Message.ShowMessage("Tournament_Info", "Close");
    }

    /// <summary>
    /// Switches tournament mode. Entering resets the ally and spectator toggles, then does the
    /// heavy work behind a black screen. Leaving restores the own ship and reloads. Both paths
    /// disconnect, so the reconnect loop reconnects with the right game version.
    /// </summary>
    public void ToggleTournament()
    {
        ON_SpactatorBTN.SetActive(false);
        // Entering tournament mode: these UI resets run at once, before the black screen hides the
        // world.
        if (!TournamentMode)
        {
            
                //поставили по умолчанию
                MUL_ALL_ALLY = false;
                ON_allies.SetActive(false);
                ON_alliesBTN.SetActive(false);
                ON_Spactator.SetActive(false);
                ON_SpactatorBTN.SetActive(true);
                singletone.MAIN_List.SetActive(false);
            
            
            // Runs when H_blackScreen calls it back. Only then do the save, the mode flag, the NPC
            // hiding and the disconnect take place.
            H_Core.H_delegate blackDelFunc = delegate () {

                H_Core.GLOBAL_SAVE(false, true, true, true);
                
                 
                TournamentMode = true;
                Tournament_V.SetActive(true);

                //выключаем НПС
                for (int p = 0; p < Events.Singletone.NewEventsList.Count; p++)
                {
                    //если происходит
                    if (Events.Singletone.NewEventsList[p].ENABLE.Get() == 1)
                    {
                        // Walks each enabled event's script from its current step EXE to the end,
                        // so steps already passed are left as they are.
                        for (int N = Events.Singletone.NewEventsList[p].EXE.Get(); ; N++)
                        {
                            //прерывание
                            if (N >= Events.Singletone.NewEventsList[p].SCR.Count)
                            {
                                break;
                            }

                            //делаем нпц невидимыми
                            int _cmd = Events.Singletone.NewEventsList[p].SCR[N].cmd;
                            // Stays 0 unless the current command is 78 and a next step exists.
                            // Only then is the following command read for the visibility test
                            // below.
                            int cmdnext = 0;
                            if (_cmd == 78 && N + 1 < Events.Singletone.NewEventsList[p].SCR.Count)
                            {
                                cmdnext = Events.Singletone.NewEventsList[p].SCR[N + 1].cmd;
                            }
                            // The visual is hidden unless command 78 is followed by 33, or the
                            // command itself is 34 or 321.
                            if (Events.Singletone.NewEventsList[p].SCR[N].visualComponent != null && cmdnext != 33 && _cmd != 34 && _cmd != 321)
                            {
                                Events.Singletone.NewEventsList[p].SCR[N].visualComponent.SetActive(false); //делаем невидимыми
                            }

                            //идекс компоненты стрелки для всех у кого budgetXX=0
                            if (Events.Singletone.NewEventsList[p].SCR[N].visualComponent != null && Events.Singletone.NewEventsList[p].SCR[N].visualComponent.transform.childCount >= 5)
                            {
                                //скрываем листву и прочее и стрелку тоже
                                Events.Singletone.NewEventsList[p].SCR[N].visualComponent.transform.GetChild(3).gameObject.SetActive(false);
                                // Children 3 and 4 are hidden only when the visual has at least
                                // five children, so GetChild never goes out of range.
                                Events.Singletone.NewEventsList[p].SCR[N].visualComponent.transform.GetChild(4).gameObject.SetActive(false);
                            }
                        }
                    }
                }


                //выключаем индикатор боя для изи-моу-мод
                for (int x = 0; x < 3; x++)
                {
                    // Assumes exactly three fight bars. An active bar is hidden and its appear
                    // target is set to -145.
                    if (Events.Singletone.FightBAR[x].activeSelf)
                    {
                        Events.Singletone.FightBAR_appearTARG[x] = -145f;
                        Events.Singletone.FightBAR[x].SetActive(false);
                    }
                }

                singletone.MAIN_List.SetActive(true);


                // Dropping the connection lets the reconnect loop connect again, now with the "t"
                // version suffix. The probe count goes back to 3 for that.
                if (PhotonNetwork.connected)
                {
                    PhotonNetwork.Disconnect();
                    Reconnect_Probes = 3;
                }

              

                //убераем бафы
                for (int j = 0; j < ConfigPanel.TotBufs.Length; j++)
                {
                    // Clears every buff counter; RefreshBufs then updates the config panel.
                    ConfigPanel.TotBufs[j].Set(0);
                }
                ConfigPanel.Singleton.RefreshBufs();



            };
            H_blackScreen.CallBlackScreen(blackDelFunc);

           
            
            
            
        }
        else
        {
            // Leaving tournament mode: spectator state is undone and the own ship shown again
            // before the mode flag clears.
            TournamentSpectator = false;
            ON_Spactator.SetActive(false);
            
            T_Core.MyShip.gameObject.SetActive(true);
            T_Core.MyShip.DEFEATED = false;

            singletone.MAIN_List.SetActive(false);

            TournamentMode = false;
            ON_alliesBTN.SetActive(true);
            Tournament_V.SetActive(false);

            ON_Spactator.SetActive(false);
            

            // Disconnecting here makes the next automatic reconnect use the plain game version.
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect();
                Reconnect_Probes = 3;
            }

            // STRICT_LOAD restores the saved state afterwards; the save was made on the way in by
            // GLOBAL_SAVE.
            H_Core.STRICT_LOAD(false, false, true);
        }

    }
 

    /// <summary>
    /// Rebuilds the name label from scratch. Entries that are null or have one character or fewer
    /// are skipped, so cleared slots and one-letter names do not show.
    /// </summary>
    public void RefreshPlayerList()
    {
        players_name.text = string.Empty;

       

        for (int i = 0; i < PlayersNameList.Length; i++)
        {
            if (PlayersNameList[i] != null)
                if(PlayersNameList[i].Length > 1)
            players_name.text += PlayersNameList[i] + "\n";
        }
    }

    public string GameVersionByPlatform
    {
        get
        {
            return GameVersion;
        }
    }

    /// <summary>
    /// Room size for create and join calls, chosen by TournamentMode.
    /// </summary>
    public int Room_Players_Max_By_Mode
    {
        get
        {
            return TournamentMode ? Room_Players_MaxTournament : Room_Players_Max;
        }
    }

    /// <summary>
    /// Photon callback after joining. It puts the local name in slot 0, announces the join and
    /// primes both send timers.
    /// </summary>
    public void OnJoinedRoom()
    {
        PlayersNameList[0] = H_profile.SENDPlayerName;
        RefreshPlayerList();
        NewSay("network_player_join_game_pc".GetTextLang(), true);
        // With SendDataFrequency1 at 1, the timer starts at 0.9, so the first full Shp broadcast
        // follows about 0.1 s of counted time.
        SendTimer1 = SendDataFrequency1 - 0.1f;
        // Starting above the limit makes the second broadcast fire on the very next MyFixedUpdate
        // call. For example, frequency 2 gives a start of 3, and 3 > 2.
        SendTimer2 = SendDataFrequency2 + 1f;
        SetChatButtonActivityMobile(PhotonNetwork.playerList.Length > 1);
        InRoom = true;
        // Called when the room is entered.
        H_Core.DisableTimeScale();
    }

    public void SetChatButtonActivityMobile(bool isActive)
    {
    }

    public void ToggleChatList()
    {
        NEW_UI_aditional.singletone.UI_chat_list.gameObject.SetActive(!NEW_UI_aditional.singletone.UI_chat_list.gameObject.activeSelf);
    }

    /// <summary>
    /// A failed join by name falls back to creating a room with the same name. JoinOrCreate relies
    /// on this to work as join-or-create.
    /// </summary>
    public void OnPhotonJoinRoomFailed(object[] args)
    {
        NewSay("network_fail_join_game".GetTextLang().Replace(RoomNameReplaceKey, FormatedRoomName), false);
        RoomOptions roomOptions = new RoomOptions() { IsVisible = MUL_OPEN_GAME, MaxPlayers = (byte)Room_Players_Max_By_Mode };
        PhotonNetwork.CreateRoom(singletone.RoomName.text, roomOptions, null);
    }

    /// <summary>
    /// Creation failed as well, so the loading panel is swapped back for the private-game panel to
    /// allow another name.
    /// </summary>
    public void OnPhotonCreateRoomFailed(object[] args)
    {
        NewSay("network_fail_create_game".GetTextLang().Replace(RoomNameReplaceKey, FormatedRoomName), false);
        LOADING.SetActive(false);
        PRIVATE.SetActive(true);
    }

    /// <summary>
    /// Clears slots 1–10, not slot 0. Names come back as the remaining players' Shp packets arrive.
    /// </summary>
    public void OnPhotonPlayerDisconnected(PhotonPlayer netPlayer)
    {
        for (int i = 1; i < PlayersNameList.Length; i++)
        {
            PlayersNameList[i] = string.Empty;
        }
        RefreshPlayerList();
        SetChatButtonActivityMobile(PhotonNetwork.playerList.Length > 1);
    }

    /// <summary>
    /// Same wipe as on disconnect. The newcomer and the rest are listed again from their next Shp
    /// packets.
    /// </summary>
    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        for (int i = 1; i < PlayersNameList.Length; i++)
        {
            PlayersNameList[i] = string.Empty;
        }
        RefreshPlayerList();
        SetChatButtonActivityMobile(PhotonNetwork.playerList.Length > 1);
    }


    /// <summary>
    /// Resets every panel to the offline layout. A region change waiting in SelectAnotherRegion is
    /// then used here to reconnect, and it is cleared either way.
    /// </summary>
    public void OnDisconnectedFromPhoton()
    {
        Debug.Log("Disconnected");
        MAIN_List.SetActive(false);
        FIRST_PANEL.SetActive(true);
        LOADING.SetActive(false);
        ANYGAME.SetActive(false);
        PRIVATE.SetActive(false);
        Offline.SetActive(true);
        //если мы кикнулись по таймауту самостоятельно
        if (TournamentMode) //это заранее прост
        {
            // Tournament branch: each region code maps to the same endpoint as in the plain
            // branch, but the game version has "t" appended. Photon only matches clients with the
            // same version, so tournament players meet only each other.
            if (SelectAnotherRegion != -1)
            {
                if (SelectAnotherRegion == 0)
                {
                    // Code 0 lets Photon choose the region with the best ping.
                    PhotonNetwork.ConnectToBestCloudServer(GameVersionByPlatform + "t");
                }
                else if (SelectAnotherRegion == 1)
                {
                    PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, GameVersionByPlatform + "t");
                }
                else if (SelectAnotherRegion == 2)
                {
                    PhotonNetwork.ConnectToRegion(CloudRegionCode.us, GameVersionByPlatform + "t");
                }
                else if (SelectAnotherRegion == 3)
                {
                    PhotonNetwork.ConnectToRegion(CloudRegionCode.au, GameVersionByPlatform + "t");
                }
                else if (SelectAnotherRegion == 4)
                {
                    PhotonNetwork.ConnectToRegion(CloudRegionCode.asia, GameVersionByPlatform + "t");
                }
                else if (SelectAnotherRegion == 5)
                {
                    PhotonNetwork.ConnectToRegion(CloudRegionCode.jp, GameVersionByPlatform + "t");
                }
                // Any value other than 0–5 reaches here without connecting, but is still cleared.
                SelectAnotherRegion = -1;
            }
            return;
        }
        else
        {
            if (SelectAnotherRegion != -1)
            {
                if (SelectAnotherRegion == 0)
                {
                    PhotonNetwork.ConnectToBestCloudServer(GameVersionByPlatform);
                }
                else if (SelectAnotherRegion == 1)
                {
                    PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, GameVersionByPlatform);
                }
                else if (SelectAnotherRegion == 2)
                {
                    PhotonNetwork.ConnectToRegion(CloudRegionCode.us, GameVersionByPlatform);
                }
                else if (SelectAnotherRegion == 3)
                {
                    PhotonNetwork.ConnectToRegion(CloudRegionCode.au, GameVersionByPlatform);
                }
                else if (SelectAnotherRegion == 4)
                {
                    PhotonNetwork.ConnectToRegion(CloudRegionCode.asia, GameVersionByPlatform);
                }
                else if (SelectAnotherRegion == 5)
                {
                    PhotonNetwork.ConnectToRegion(CloudRegionCode.jp, GameVersionByPlatform);
                }
                SelectAnotherRegion = -1;
            }
            return;
        }
    }

    /// <summary>
    /// With auto-find on, a random join is scheduled two seconds later instead of now;
    /// MyFixedUpdate counts it down.
    /// </summary>
    public void OnConnectedToPhoton()
    {
        if (MUL_AUTOFIND)
        {
            TimeToConnect = 2;
        }
        Debug.Log("Connected");
    }

    /// <summary>
    /// No random room was free, so a new one is created.
    /// </summary>
    public void OnPhotonRandomJoinFailed()
    {
        NewSay("network_fail_join_random_game".GetTextLang(), false);
        RoomOptions roomOptions = new RoomOptions() { IsVisible = MUL_OPEN_GAME, MaxPlayers = (byte)Room_Players_Max_By_Mode };
        // A null name lets the server make up a room name.
        PhotonNetwork.CreateRoom(null, roomOptions, null);
    }

    /// <summary>
    /// Clears the other players' names. The first panel returns only when no load is in progress.
    /// </summary>
    public void OnLeftRoom()
    {
        for (int i = 1; i < PlayersNameList.Length; i++)
        {
            PlayersNameList[i] = string.Empty;
        }
        RefreshPlayerList();


        Debug.Log("Leave Room");
        InRoom = false;
        ANYGAME.SetActive(false);
        // BTN_JoinRandomGme leaves the old room and turns LOADING on in the same call. The first
        // panel therefore stays hidden while that new join runs.
        FIRST_PANEL.SetActive(!LOADING.activeSelf);
    }

    /// <summary>
    /// Sets the singleton before any Start runs, and puts the UI in its offline layout.
    /// </summary>
    private void Awake()
    {
        singletone = this;
        MAIN_List.SetActive(false);
        FIRST_PANEL.SetActive(true);
        LOADING.SetActive(false);
        ANYGAME.SetActive(false);
        PRIVATE.SetActive(false);
        Offline.SetActive(true);
        //оффилайн переключаем сразу
    }


    /// <summary>
    /// Shows a chat line locally and, inside a room, sends it to the others. With needLocalization
    /// set, the others get the key wrapped in &lt;localization&gt; tags, so each client translates
    /// it into its own language in NewChat.
    /// </summary>
    public void NewSay(string what, bool needLocalization = false)
    {
        ChatHideTimer = 5f;
        // When needLocalization is true, what is treated as a localization key and looked up here.
        string realMessage = needLocalization ? what.GetTextLang() : what;
        if (PhotonNetwork.inRoom)
        {

            // Local echo, done before the filter below runs.
            NewChat(realMessage);


            // Only the copy sent to other clients passes through AntiBlackword.
            realMessage = realMessage.AntiBlackword();
            

            if (needLocalization)
            {
                // The filtered text is thrown away and replaced with the tagged key. NewChat's
                // regex turns it back into text on each receiver.
                realMessage = "<localization>" + what + "</localization>";
            }

            // The sender's name in a colored tag goes in front. NewChat runs on the others only,
            // since the local line was shown above.
            photonView.RPC("NewChat", PhotonTargets.Others, "<color=#00BFFFFF>[" + H_profile.SENDPlayerName + "]</color> " + realMessage);
        }
        else
        {
            NewChat(realMessage);
        }
    }

    /// <summary>
    /// Sends a preset phrase by its index in UI_chat_list to everyone, the sender included. Chat
    /// looks up the phrase text locally and ignores an index out of range.
    /// </summary>
    public void Say(int what)
    {
        NEW_UI_aditional.singletone.UI_chat_list.gameObject.SetActive(false);
        photonView.RPC("Chat", PhotonTargets.All, "<color=#00BFFFFF>[" + H_profile.SENDPlayerName + "]</color> ", what);
        ChatHideTimer = 5f;
    }

    /// <summary>
    /// Forwards a ship's case and crew HP and defeated flag. Nothing is sent outside a room.
    /// </summary>
    public void ShpFrmClnt(int unqid, int hp_c, int hp_t, bool def) //отправка убитого от клиента
    {
        if (PhotonNetwork.inRoom)
            photonView.RPC("ShpHPfromClient", PhotonTargets.Others, unqid, hp_c, hp_t, def);
    }

    /// <summary>
    /// Forwards an artefact use. Receivers look up the user and the three targets by UniqueID.
    /// </summary>
    public void ArtefCaller(int WhoUseID, int slotUse, float power, int OctTargID, int LotTargID, int flameTargID)
    {
        if (PhotonNetwork.inRoom)
            photonView.RPC("Artef_USE", PhotonTargets.Others, WhoUseID, slotUse, power, OctTargID, LotTargID, flameTargID);
    }

    /// <summary>
    /// Grabs the PhotonView that every RPC here goes through, then sets the region label and toggle
    /// indicators from the static settings.
    /// </summary>
    void Start()
    {
        photonView = PhotonView.Get(this);

        if (RegionSaved == 0)
        {
            // Code 0 shows a localized "auto" label; codes 1–5 show fixed region names, matching
            // ChangeRegion.
            RegionText.text = "network_auto".GetTextLang();
        }
        if (RegionSaved == 1)
        {
            RegionText.text = "EU";
        }
        if (RegionSaved == 2)
        {
            RegionText.text = "US";
        }
        if (RegionSaved == 3)
        {
            RegionText.text = "AU";
        }
        if (RegionSaved == 4)
        {
            RegionText.text = "Asia";
        }
        if (RegionSaved == 5)
        {
            RegionText.text = "JP";
        }



        ON_openpublic.SetActive(MUL_OPEN_GAME);
        ON_allies.SetActive(MUL_ALL_ALLY);
        AutoFindON.SetActive(MUL_AUTOFIND);
        


        ON_Spactator.SetActive(false);
        ON_SpactatorBTN.SetActive(false);
    }

    /// <summary>
    /// Paired with OnDisable so the handler never stays registered after this object is disabled.
    /// </summary>
    private void OnEnable()
    {
        H_Localization.LanguageChanged += OnLanguageChanged;
    }

    private void OnDisable()
    {
        H_Localization.LanguageChanged -= OnLanguageChanged;
    }

    /// <summary>
    /// Puts the placeholder back after a language change, overwriting any typed name. JoinOrCreate
    /// refuses this exact placeholder.
    /// </summary>
    private void OnLanguageChanged()
    {
        RoomName.text = "network_enter_game_name".GetTextLang();
    }

    /// <summary>
    /// Turning auto-find on starts a random join at once. Turning it off only stops later scheduled
    /// joins.
    /// </summary>
    public void Toggle_AutoFind()
    {
        MUL_AUTOFIND = !MUL_AUTOFIND;
        AutoFindON.SetActive(MUL_AUTOFIND);
        if (MUL_AUTOFIND)
        {
            BTN_JoinRandomGme();
        }
    }

    /// <summary>
    /// Leaves any current room, then asks for a random room sized by the current mode.
    /// OnPhotonRandomJoinFailed creates one when none is free.
    /// </summary>
    public void BTN_JoinRandomGme()
    {
        MAIN_List.SetActive(true);
        if (PhotonNetwork.inRoom)
        {
            LeaveRoom();
        }
        // Without a connection, only the player list is shown and nothing is requested. Auto-find
        // or a reconnect tries again later.
        if (PhotonNetwork.connectionState == ConnectionState.Connected)
        {
            FIRST_PANEL.SetActive(false);
            LOADING.SetActive(true);

            if (TournamentMode)
            {
                // The byte cast requires the configured size to stay within 0–255.
                PhotonNetwork.JoinRandomRoom(null, (byte)Room_Players_MaxTournament); //попытатся зайти в рандомную игру
            }
            else
            {
                PhotonNetwork.JoinRandomRoom(null, (byte)Room_Players_Max); //попытатся зайти в рандомную игру
            }
            LastJoinToRandom = true;

        }
    }

    /// <summary>
    /// Flips visibility for future rooms and, while joined, for the current room as well.
    /// </summary>
    public void Toggle_openToPublic()
    {
        MUL_OPEN_GAME = !MUL_OPEN_GAME;
        ON_openpublic.SetActive(MUL_OPEN_GAME);
        if (PhotonNetwork.inRoom)
            PhotonNetwork.room.IsVisible = MUL_OPEN_GAME;
    }

    public void Toggle_allay()
    {
        MUL_ALL_ALLY = !MUL_ALL_ALLY;
        ON_allies.SetActive(MUL_ALL_ALLY);
    }

    /// <summary>
    /// Spectating hides the own ship and marks it defeated. MyFixedUpdate then stops sending any
    /// ship data.
    /// </summary>
    public void Toggle_Spectat()
    {
        TournamentSpectator = !TournamentSpectator;
        ON_Spactator.SetActive(TournamentSpectator);
        T_Core.MyShip.gameObject.SetActive(!TournamentSpectator);
        T_Core.MyShip.DEFEATED = TournamentSpectator;
    }

    /// <summary>
    /// Announces the leave in chat first, while still in the room. It leaves only when both the
    /// coarse and the detailed state show an active joined connection.
    /// </summary>
    public void LeaveRoom() //выходит из комнаты
    {
        NewSay("network_player_left_game".GetTextLang(), true);
        Debug.Log("Invoke Disconnect!");
        if (PhotonNetwork.connectionState == ConnectionState.Connected && PhotonNetwork.connectionStateDetailed == ClientState.Joined)
        {
            SetChatButtonActivityMobile(false);
            PhotonNetwork.LeaveRoom();
        }
    }

    /// <summary>
    /// Joins the typed room by name. OnPhotonJoinRoomFailed turns a failed join into creating that
    /// room.
    /// </summary>
    public void JoinOrCreate() //входит в комнату по алиасу
    {
        // The name must be over three characters and not the placeholder, matching
        // OnChangeRoomName. "abcd" passes; "abc" does not.
        if (RoomName.text.Length > 3)
        {
            if (RoomName.text != "network_enter_game_name".GetTextLang())
            {
                // Asks only while connected and not already joined, so a second press during a
                // join does nothing.
                if (PhotonNetwork.connectionStateDetailed != ClientState.Joined && PhotonNetwork.connectionState == ConnectionState.Connected)
                {
                    PhotonNetwork.JoinRoom(RoomName.text);
                    LastJoinToRandom = false;
                    PRIVATE.SetActive(false);
                    LOADING.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Lets the join button be pressed only once the name is over three characters.
    /// </summary>
    public void OnChangeRoomName()
    {
        joinOrCreate.interactable = RoomName.text.Length > 3;
    }

    /// <summary>
    /// While online, this toggles the player list. While offline, it can only close the list, never
    /// open it.
    /// </summary>
    public void Toggle_LIST_ref() //показывает-скрывает список игроков и сам список игроков - при этом если присоединения вообще нет списка снизу, то он просто закроется, если присоединения нет - то ничего не произойдёт
    {
        if (!Offline.activeSelf)
        {
            MAIN_List.SetActive(!MAIN_List.activeSelf);
        }
        else if (MAIN_List.activeSelf)
        {
            MAIN_List.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the private-game panel, puts the placeholder in an empty name field and focuses it.
    /// </summary>
    public void ShowJoinMenu()
    {
        PRIVATE.SetActive(true);
        if (RoomName.text == string.Empty)
            RoomName.text = "network_enter_game_name".GetTextLang();
        
        RoomName.Select();
    }

    /// <summary>
    /// Runs MyFixedUpdate at most once per frame, keeping the remainder in fixedTimer. A 0.05 s
    /// frame with a 0.02 step leaves 0.03 for the next frame. MyFixedUpdate counts its own timers
    /// in Time.fixedDeltaTime per call, not in real time passed.
    /// </summary>
    void Update()
    {
        fixedTimer += Time.deltaTime;

        if (fixedTimer >= fixedUpdateTime)
        {
            fixedTimer -= fixedUpdateTime;
            MyFixedUpdate();
        }
        //кнопка ыйтю
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // Recorded on key-down, before the window reacts to the key. The matching key-up then
            // knows whether it belonged to closing that window.
            WindowQuestWhenStartEnter = H_Message.singletone.MsgWin.activeSelf || M_Event_ResultWin.singletone.MySelf.activeSelf;
        }

        //при нажатии на ыйтю
        if (PhotonNetwork.inRoom)
        {
            // Inside a room, Return either sends and closes the open input, or opens the chat with
            // the placeholder text selected.
            if (Input.GetKeyUp(KeyCode.Return) && !WindowQuestWhenStartEnter)
            {
                // Turns zoom off before chat input starts.
                if (NewControlling.zoom)
                {
                    NewControlling.SetZoom(false);
                }
                if (NewChatInput.gameObject.activeSelf) //если сообщение активно
                {
                    // An empty input or the untouched placeholder is not sent, but the input still
                    // closes.
                    if (NewChatInput.text.Length > 0)
                        if (NewChatInput.text != "network_enter_message".GetTextLang())
                        {
                            NewSay(NewChatInput.text);
                        }
                    NewChatInput.gameObject.SetActive(false);
                }
                else if (!NewChatText.gameObject.activeSelf || !NewChatInput.gameObject.activeSelf) //иначе если сообщение неактивно, то сделать его активным
                {
                    // Opening the chat shows the background and the history, and restarts the 5 s
                    // hide timer.
                    NewChatBG.SetActive(true);
                    NewChatText.gameObject.SetActive(true);
                    NewChatInput.gameObject.SetActive(true);
                    ChatHideTimer = 5f;
                    NewChatInput.text = "network_enter_message".GetTextLang();
                    NewChatInput.ActivateInputField();
                    NewChatInput.Select();
                }
            }
        }
    }

    public void ToggleRegionList()
    {
        RegionList.SetActive(!RegionList.activeSelf);
    }

    /// <summary>
    /// Updates the label, records the code as both saved and waiting, then disconnects.
    /// OnDisconnectedFromPhoton connects to the new region. IDs outside 0–5 leave the label as it
    /// was.
    /// </summary>
    public void ChangeRegion(int ID)
    {
        RegionList.SetActive(false);

        if (ID == 0)
        {
            RegionText.text = "network_auto".GetTextLang();
        }
        if (ID == 1)
        {
            RegionText.text = "EU";
        }
        if (ID == 2)
        {
            RegionText.text = "US";
        }
        if (ID == 3)
        {
            RegionText.text = "AU";
        }
        if (ID == 4)
        {
            RegionText.text = "Asia";
        }
        if (ID == 5)
        {
            RegionText.text = "JP";
        }

        // SelectAnotherRegion is what OnDisconnectedFromPhoton reads. RegionSaved is what the
        // reconnect loop in MyFixedUpdate uses later.
        RegionSaved = SelectAnotherRegion = ID;
        PhotonNetwork.Disconnect();
        SetChatButtonActivityMobile(false);
    }

    /// <summary>
    /// The periodic step called from Update. Each call advances every timer by Time.fixedDeltaTime.
    /// It does nothing beyond hiding the main buttons until the game client is initialized and the
    /// user signed in.
    /// </summary>
    void MyFixedUpdate()
    {


        if (!GenericGameClient.IsInitialized() || !GenericGameClient.IsUserSigned())
        {
            MAIN_button.SetActive(false);
            MAIN_button_region.SetActive(false);
            return;
        }
        else
	    {
            // Shows the buttons again once sign-in holds, but not while the tutorial is running.
            if(!MAIN_button.activeSelf || !MAIN_button_region.activeSelf)
            {
                if (!TUT.TUT_enabled)
                {
                    MAIN_button.SetActive(true);
                    MAIN_button_region.SetActive(true);
                }

            }
		}

        // The hide countdown pauses while the input is open. Typing a long message therefore never
        // makes the box vanish.
        if (ChatHideTimer > 0 && (!NewChatInput.gameObject.activeSelf))
        {
            ChatHideTimer -= Time.fixedDeltaTime;
            if (ChatHideTimer <= 0)
            {
                NewChatBG.SetActive(false);
                NewChatText.gameObject.SetActive(false);
                NewChatInput.gameObject.SetActive(false);
            }
        }

        // Counts down the join armed by OnConnectedToPhoton. It fires once, when the timer drops
        // to zero or below.
        if (MUL_AUTOFIND)
        {
            if (TimeToConnect > 0)
            {
                TimeToConnect -= Time.fixedDeltaTime;
                if (TimeToConnect <= 0)
                {
                    BTN_JoinRandomGme();
                }
            }
        }

        timer += Time.fixedDeltaTime;
        // Runs every 0.5 s of counted time. It refreshes the status text and the offline
        // indicator, and closes the player list while disconnected.
        if (timer > 0.5f)
        {
            timer = 0f;
            StatusText.text = PhotonNetwork.connectionState == ConnectionState.Connected ? "newtwork_connected".GetTextLang() : PhotonNetwork.connectionState.ToString();
            
            Offline.SetActive(PhotonNetwork.connectionState != ConnectionState.Connected);

            if (PhotonNetwork.connectionState != ConnectionState.Connected)
            {
                if (MAIN_List.activeSelf)
                {
                    MAIN_List.SetActive(false);
                }
            }
            

            // Only the master of a room joined by name can change its public visibility.
            OpenPublicBtn.SetActive(!LastJoinToRandom && PhotonNetwork.isMasterClient);

            // A pending load ends the first time a room is entered. The loading panel is then
            // swapped for the in-game panel with the JoinedTo label.
            if (LOADING.activeSelf)
                if (PhotonNetwork.inRoom)
                {

                    LOADING.SetActive(false);
                    MAIN_List.SetActive(false);
                    ANYGAME.SetActive(true);
                    if (LastJoinToRandom)
                    {
                        JoinedTo.text = "JoinedTo:".GetTextLang() + " " + "Radnom".GetTextLang();
                    }
                    else
                    {
                        JoinedTo.text = "JoinedTo:".GetTextLang() + " " + PhotonNetwork.room.name;
                    }
                }
        }

        // The tutorial keeps Photon disconnected. With one probe left, a single reconnect is tried
        // after the tutorial ends.
        if (TUT.TUT_enabled)
		{
            if(PhotonNetwork.connected)
			{
                //временно отключаем физтон 
                PhotonNetwork.Disconnect();
                Reconnect_Probes = 1;
			}
			
		}
        else
        {
            // Reconnects only during main gameplay, when fully disconnected, and while probes
            // remain. Each attempt spends one probe, so with 3 probes and a 5 s frequency,
            // attempts come about 5 s of counted time apart and then stop.
            if (H_Core.Main_Gameplay && PhotonNetwork.connectionState == ConnectionState.Disconnected && Reconnect_Probes > 0)
            {
                ReconnectTimer += Time.fixedDeltaTime;
                if (ReconnectTimer > ReconectrFrequencySec)
                {
                    ReconnectTimer = 0f;
                    // Same region code table as ChangeRegion. Tournament mode adds the "t" version
                    // suffix so its players are matched only with each other.
                    if (TournamentMode)
                    {
                        if (RegionSaved == 0)
                        {
                            PhotonNetwork.ConnectToBestCloudServer(GameVersionByPlatform + "t");
                        }
                        else if (RegionSaved == 1)
                        {
                            PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, GameVersionByPlatform + "t");
                        }
                        else if (RegionSaved == 2)
                        {
                            PhotonNetwork.ConnectToRegion(CloudRegionCode.us, GameVersionByPlatform + "t");
                        }
                        else if (RegionSaved == 3)
                        {
                            PhotonNetwork.ConnectToRegion(CloudRegionCode.au, GameVersionByPlatform + "t");
                        }
                        else if (RegionSaved == 4)
                        {
                            PhotonNetwork.ConnectToRegion(CloudRegionCode.asia, GameVersionByPlatform + "t");
                        }
                        else if (RegionSaved == 5)
                        {
                            PhotonNetwork.ConnectToRegion(CloudRegionCode.jp, GameVersionByPlatform + "t");
                        }
                    }
                    else
                    {
                        if (RegionSaved == 0)
                        {
                            PhotonNetwork.ConnectToBestCloudServer(GameVersionByPlatform);
                        }
                        else if (RegionSaved == 1)
                        {
                            PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, GameVersionByPlatform);
                        }
                        else if (RegionSaved == 2)
                        {
                            PhotonNetwork.ConnectToRegion(CloudRegionCode.us, GameVersionByPlatform);
                        }
                        else if (RegionSaved == 3)
                        {
                            PhotonNetwork.ConnectToRegion(CloudRegionCode.au, GameVersionByPlatform);
                        }
                        else if (RegionSaved == 4)
                        {
                            PhotonNetwork.ConnectToRegion(CloudRegionCode.asia, GameVersionByPlatform);
                        }
                        else if (RegionSaved == 5)
                        {
                            PhotonNetwork.ConnectToRegion(CloudRegionCode.jp, GameVersionByPlatform);
                        }
                    }
                    Reconnect_Probes--;
                }
            }
            else if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // Reached when no reconnect is due, for example while connected. A reachable
                // network refills the probes, so a later drop gets three new attempts.
                Reconnect_Probes = 3;
            }

        }


//отправка запросов
        if (PhotonNetwork.inRoom)
        {
            // First broadcast, sent once every SendDataFrequency1.
            SendTimer1 += Time.fixedDeltaTime;
            if (SendTimer1 > SendDataFrequency1)
            {
                SendTimer1 = 0;
                // Clients with H_Core.I_AM_WELROVAN send DevMet; all others send their name with
                // DevMeterMeet. The receivers use both for achievement 14.
                if (H_Core.I_AM_WELROVAN)
                {
                    photonView.RPC("DevMet", PhotonTargets.Others);
                }

                if (!H_Core.I_AM_WELROVAN)
                {
                    //отправка никнейма девам
                    photonView.RPC("DevMeterMeet", PhotonTargets.Others, H_profile.SENDPlayerName);
                }


                // Only the master sends tornado rotations, so every client follows one authority.
                if (PhotonNetwork.isMasterClient)
                {
                    photonView.RPC("Torn1", PhotonTargets.Others, torn1.globalRootation);
                    photonView.RPC("Torn2", PhotonTargets.Others, torn2.globalRootation);
                }

                // A spectator sends no ship data at all, including the AI ships below.
                if (!TournamentSpectator)
                {
                    Vector3 sendShipCoord = T_Core.MyShip.transform.position + NewGlobalMap.OFFSET;
                    float sendRotation = T_Core.MyShip.Ship_RotationCurr360;

                    if (NewGlobalMap.MapShowed)
                    {
                        // On the global map, the virtual map point scaled by SCALE_COORD replaces
                        // the world position. ShpHPcrd and Shp divide by SCALE_COORD to place map
                        // icons.
                        sendShipCoord = NewGlobalMap.singletone.ShipPointVirtual * NewGlobalMap.SCALE_COORD;
                        sendRotation = -NewGlobalMap.singletone.ShipPoint.localRotation.eulerAngles.z + 90f;
                    }

                    // The full ship description, with an empty-free name and the ally flag. The
                    // flag is true when MUL_ALL_ALLY is on or the ship sits on layer 11.
                    photonView.RPC("Shp", PhotonTargets.Others, ConfigPanel.__SHIP_FROM_LIST, T_Core.MyShip.UniqueID, sendShipCoord, sendRotation, NewGlobalMap.MapShowed, NewGlobalMap.CurrentMapNumber,
                    T_Core.MyShip.PoisonTimer, T_Core.MyShip.FireOnShip, T_Core.MyShip.BlindTimer, T_Core.MyShip.ESC_SURREND, T_Core.MyShip.FlagIndex, T_Core.MyShip.FracIndex, T_Core.MyShip.HerbIndex, T_Core.MyShip.CaseColor, T_Core.MyShip.Max_HP_case.Get(), T_Core.MyShip.Max_HP_parus.Get(), T_Core.MyShip.Max_HP_team.Get(), ConfigPanel.__Def_case, ConfigPanel.__Def_pars, ConfigPanel.__Def_team,
                    T_Core.MyShip.DecoInx_Aura, T_Core.MyShip.DecoInx_Bort, T_Core.MyShip.DecoInx_Nose, T_Core.MyShip.DecoInx_Path, T_Core.MyShip.DecoInx_Watr, H_profile.SENDPlayerName, MUL_ALL_ALLY || T_Core.MyShip.gameObject.layer == 11);

                    //клоны для синхронизации на многих типов корабля
                    for (int I = 0; I < Ship.ShipsArray.Length; I++)
                    {
                        Ship oneShip = Ship.ShipsArray[I].GetComponent<Ship>();

                        if (oneShip.is_AI)
                        {
                            //Неотправлять только башни - но для отпраывляющих?
                            if (!oneShip.DEFEATED || (oneShip.IsTower))
                            {
                                // Among AI ships, all that are not defeated are sent. Towers are
                                // sent even when defeated, but only when they have at most one
                                // shoot point child.
                                if (!oneShip.IsTower || oneShip.MyShootPoints.childCount <= 1)
                                {
                                    // AI ships go with an empty name and a false ally flag.
                                    // Receivers therefore skip them for the player list and map
                                    // icons, and may mark their fraction with +100.
                                    photonView.RPC("Shp", PhotonTargets.Others, oneShip.ParamsLink.MyArrayNumber, oneShip.UniqueID, oneShip.transform.position + NewGlobalMap.OFFSET, oneShip.Ship_RotationCurr360, NewGlobalMap.MapShowed, NewGlobalMap.CurrentMapNumber,
                                    oneShip.PoisonTimer, oneShip.FireOnShip, oneShip.BlindTimer, oneShip.ESC_SURREND, oneShip.FlagIndex, oneShip.FracIndex, oneShip.HerbIndex, oneShip.CaseColor, oneShip.Max_HP_case.Get(), oneShip.Max_HP_parus.Get(), oneShip.Max_HP_team.Get(), oneShip.DefenceCase, oneShip.DefenceParus, oneShip.DefenceTeam,
                                    oneShip.DecoInx_Aura, oneShip.DecoInx_Bort, oneShip.DecoInx_Nose, oneShip.DecoInx_Path, oneShip.DecoInx_Watr, string.Empty, false);
                                }
                            }
                        }
                    }
                }
            }

            // Second broadcast: the frequent position and HP update.
            SendTimer2 += Time.fixedDeltaTime;
            if (SendTimer2 > SendDataFrequency2)
            {
                SendTimer2 = 0;
                // 0 means no boarding partner. It is set only when both ships in a boarding pair
                // are undefeated.
                int UnderAbordageAID = 0;
                if (!TournamentSpectator)
                {
                    Vector3 sendShipCoord = T_Core.MyShip.transform.position + NewGlobalMap.OFFSET;
                    float sendRotation = T_Core.MyShip.Ship_RotationCurr360;

                    if (NewGlobalMap.MapShowed)
                    {
                        sendShipCoord = NewGlobalMap.singletone.ShipPointVirtual * NewGlobalMap.SCALE_COORD;
                        // The map rotation gets +270 here, where the Shp broadcast adds +90.
                        sendRotation = -NewGlobalMap.singletone.ShipPoint.localRotation.eulerAngles.z + 270f;
                    }

                    if(T_Core.MyShip.UnderAbordage != null && !T_Core.MyShip.DEFEATED && !T_Core.MyShip.UnderAbordage.DEFEATED)
                        UnderAbordageAID = T_Core.MyShip.UnderAbordage.UniqueID;

                    // The boarding flag is built by the same test that chose UnderAbordageAID, so
                    // the flag and the ID always agree.
                    photonView.RPC("ShpHPcrd", PhotonTargets.Others, T_Core.MyShip.UniqueID, T_Core.MyShip.UnderAbordage != null && !T_Core.MyShip.DEFEATED && !T_Core.MyShip.UnderAbordage.DEFEATED, UnderAbordageAID, sendShipCoord, sendRotation,
                        NewGlobalMap.MapShowed, NewGlobalMap.CurrentMapNumber,
                            T_Core.MyShip.case_HP.Get(), T_Core.MyShip.parus_HP.Get(), T_Core.MyShip.team_HP.Get(), T_Core.MyShip.Ship_TargetSpeed, T_Core.MyShip.ArtefactOnBoard[0], T_Core.MyShip.ArtefactOnBoard[1], T_Core.MyShip.ArtefactOnBoard[2], T_Core.MyShip.ArtefactOnBoard[3], T_Core.MyShip.is_Me);
                    //клоны для синхронизации на многих типов корабля
                    for (int I = 0; I < Ship.ShipsArray.Length; I++)
                    {
                        Ship oneShip = Ship.ShipsArray[I].GetComponent<Ship>();

                        if (oneShip.is_AI)
                        {
                            // Reset for each AI ship, so one ship's partner never carries over to
                            // the next.
                            UnderAbordageAID = 0;
                            if (oneShip.UnderAbordage != null && !oneShip.DEFEATED && !oneShip.UnderAbordage.DEFEATED)
                                UnderAbordageAID = oneShip.UnderAbordage.UniqueID;
                            photonView.RPC("ShpHPcrd", PhotonTargets.Others, oneShip.UniqueID, oneShip.UnderAbordage != null && !oneShip.DEFEATED && !oneShip.UnderAbordage.DEFEATED, UnderAbordageAID, oneShip.transform.position + NewGlobalMap.OFFSET, oneShip.Ship_RotationCurr360,
                                NewGlobalMap.MapShowed, NewGlobalMap.CurrentMapNumber,
                                oneShip.case_HP.Get(),  oneShip.parus_HP.Get(),  oneShip.team_HP.Get(), oneShip.Ship_TargetSpeed, oneShip.ArtefactOnBoard[0], oneShip.ArtefactOnBoard[1], oneShip.ArtefactOnBoard[2], oneShip.ArtefactOnBoard[3], oneShip.is_Me);
                        }
                    }
                }
            }
        }
        else
        {
            // Outside a room, Return only closes an open chat input. The hide timer then runs 3 s.
            if (Input.GetKeyUp(KeyCode.Return))
            {
                if (!WindowQuestWhenStartEnter)
                    if (NewChatInput.gameObject.activeSelf)
                    {
                        NewChatInput.gameObject.SetActive(false);
                        ChatHideTimer = 3f;
                    }
            }
        }
    }

    //двери

    public static void SetOpenDoor(int crdx, int crdz)
    {
        // Sends the cell coordinates; receivers open every gate whose rounded x and z match. It
        // calls the static photonView without checking for a room, so it needs Start to have run.
        photonView.RPC("OpenDoor", PhotonTargets.Others, crdx, crdz);
    }

    public static void CallCollosus(Vector3 coord, int cntAttak)
    {
        // The coordinates are world position plus map offset; the Collosus RPC takes the offset
        // off again.
        photonView.RPC("Collosus", PhotonTargets.Others, coord, cntAttak);
    }
    public static void SendRain() //для дождя
    {
        // Rain is not shared while the global map is shown.
        if (!NewGlobalMap.MapShowed)
        photonView.RPC("Rain", PhotonTargets.Others, Events.RAIN);
    }



    /// <summary>
    /// Receives the master's tornado rotations.
    /// </summary>
    [PunRPC]
    private void Torn1(float rot)
    {
        torn1.globalRootation = rot;
    }

    [PunRPC]
    private void Torn2(float rot)
    {
        torn2.globalRootation = rot;
    }

    [PunRPC]
    private void OpenDoor(int crdx, int crdz)
    {
        // Scans every Gates in the scene. Position x and z are rounded to whole units before
        // comparing with the sent cell.
        Gates[] gates = (Gates[])GameObject.FindObjectsOfType(typeof(Gates));
        foreach (Gates gate in gates)
        {
            if (Mathf.RoundToInt(gate.transform.position.x) == crdx)
                if (Mathf.RoundToInt(gate.transform.position.z) == crdz)
                {
                    gate.Opened = true;
                }
        }
    }

    /// <summary>
    /// Shows a preset phrase received from Say. Indices outside UI_chat_list's children are ignored
    /// before any state changes.
    /// </summary>
    [PunRPC]
    void Chat(string sayString, int say)
    {
        if (say < 0 || say >= NEW_UI_aditional.singletone.UI_chat_list.childCount)
        {
            return;
        }

        ChatHideTimer = 7f;
        string final = NewChatText.text;

        // Drops the oldest line: everything up to and including the first newline is cut. "\na\nb"
        // becomes "a\nb", and the new line then makes "a\nb\nNew". Text with no newline is kept
        // whole.
        for (int i = 0; i < final.Length; i++)
        {
            if (final[i] == '\n')
            {
                final = final.Remove(0, i + 1);
                NewChatText.text = final;
                break;
            }
        }

        // The phrase text is read from the first child's Text under the chosen list entry, on the
        // receiving client.
        final = NEW_UI_aditional.singletone.UI_chat_list.GetChild(say).GetChild(0).GetComponent<Text>().text;
   
        NewChatText.text += '\n' + sayString + final;

        NewChatText.gameObject.SetActive(true);
        NewChatBG.SetActive(true);
    }

    [PunRPC]
    void NewChat(string say)
    {
        // Finds a <localization>key</localization> block sent by NewSay. The greedy .+ runs from
        // the first opening tag to the last closing tag.
        var localizeMatch = Regex.Match(say, "<localization>(?<localization>.+)</localization>");

        if (localizeMatch.Success)
        {
            // The whole tagged block is replaced with the key translated on this client. The
            // prefix outside the tags is kept.
            say = Regex.Replace(say, "<localization>(?<localization>.+)</localization>", localizeMatch.Groups["localization"].Value.GetTextLang());
        }

        ChatHideTimer = 5f;
        string final = NewChatText.text;

        // Same oldest-line trim as Chat, so the history keeps a rolling window of lines.
        for (int i = 0; i < final.Length; i++)
        {
            if (final[i] == '\n')
            {
                final = final.Remove(0, i + 1);
                NewChatText.text = final;
                break;
            }
        }

        NewChatText.text += '\n' + say;

        NewChatText.gameObject.SetActive(true);
        NewChatBG.SetActive(true);
    }


    [PunRPC]
    private void Collosus(Vector3 coord, int cntAttack)
    {
        // Reacts only off the global map, and only when the own ship is closer than 50 units to
        // the position with the offset removed (squared distance below 2500).
        if (!NewGlobalMap.MapShowed)
            if ((T_Core.MyShip.transform.position - (coord - NewGlobalMap.OFFSET)).sqrMagnitude < 50f * 50f)
            {
                // The tutorial keeps its own attack count. Elsewhere the sent count minus one is
                // stored.
                if (!TUT.TUT_enabled)
                    ColossusAttack.AttackCount = cntAttack - 1;

                ColossusAttack.collosus_attack_timer = 15f;
                SynchronizeIT_collosus.PutCollosus(coord - NewGlobalMap.OFFSET);
            }
    }

    /// <summary>
    /// Left and right broadcasts differ only in the RPC name the receiver runs. Nothing is sent
    /// outside a room.
    /// </summary>
    public static void ShootRPC_call_Left(int UniqueID_from, int UniqueID_to, int CanonTovarIndx, int ZoneTeleg, float Precission, int countZalp)
    {
        if (PhotonNetwork.inRoom)
            photonView.RPC("ShootL", PhotonTargets.Others, UniqueID_from, UniqueID_to, CanonTovarIndx, ZoneTeleg, Precission, countZalp);
    }

    public static void ShootRPC_call_Right(int UniqueID_from, int UniqueID_to, int CanonTovarIndx, int ZoneTeleg, float Precission, int countZalp)
    {
        if (PhotonNetwork.inRoom)
            photonView.RPC("ShootR", PhotonTargets.Others, UniqueID_from, UniqueID_to, CanonTovarIndx, ZoneTeleg, Precission, countZalp);
    }

    [PunRPC]
    void ShootL(int UniqueID_from, int UniqueID_to, int CanonTovarIndx, int TargZone, float Precission, int ZalpCount)
    {
        Ship from = null;
        Ship to = null;

        // One pass finds both shooter and target. The else-if means an ID equal to both sets only
        // from, so a ship never shoots at itself here.
        for (int i = 0; i < Ship.ShipsArray.Length; i++)
        {
            Ship curr = Ship.ShipsArray[i].GetComponent<Ship>();

            if (curr.UniqueID == UniqueID_from)
            {
                from = curr;
                if (to != null)
                {
                    break;
                }
            }
            else if (curr.UniqueID == UniqueID_to)
            {
                to = curr;
                if (from != null)
                {
                    break;
                }
            }
        }

        // Needs both ships and a valid cannon index; otherwise the shot is dropped without notice.
        if (from != null && to != null && CanonTovarIndx >= 0 && CanonTovarIndx < ConfigPanel.Singleton.TowarListLoad.Tovars.Count())
        {
            Tovar canonTovar = ConfigPanel.Singleton.TowarListLoad.Tovars[CanonTovarIndx];
            // Slot 0 of the left telegraph is aimed at the sent target and zone, then CTRL_Shoot
            // fires the left side.
            from.Telegraph_LEFT.MyTargets[0] = to;
            from.Telegraph_LEFT.MyTargZone[0] = TargZone;
            from.CTRL_Shoot(canonTovar, true, false, 1f, false, Precission, ZalpCount);
            from.Telegraph_LEFT.SetVisible(false);
            // The telegraph is hidden and its cooldown set to 7.
            from.telegrCulldownL = 7f;
        }
    }

    /// <summary>
    /// Mirror of ShootL for the right side: same lookup and checks, right telegraph, right-side
    /// flags for CTRL_Shoot, right cooldown.
    /// </summary>
    [PunRPC]
    void ShootR(int UniqueID_from, int UniqueID_to, int CanonTovarIndx, int TargZone, float Precission, int ZalpCount)
    {
        Ship from = null;
        Ship to = null;

        for (int i = 0; i < Ship.ShipsArray.Length; i++)
        {
            Ship curr = Ship.ShipsArray[i].GetComponent<Ship>();

            if (curr.UniqueID == UniqueID_from)
            {
                from = curr;
                if (to != null)
                {
                    break;
                }
            }
            else if (curr.UniqueID == UniqueID_to)
            {
                to = curr;
                if (from != null)
                {
                    break;
                }
            }
        }



        if (from != null && to != null && CanonTovarIndx >= 0 && CanonTovarIndx < ConfigPanel.Singleton.TowarListLoad.Tovars.Count())
        {
            Tovar canonTovar = ConfigPanel.Singleton.TowarListLoad.Tovars[CanonTovarIndx];
            from.Telegraph_RIGHT.MyTargets[0] = to;
            from.Telegraph_RIGHT.MyTargZone[0] = TargZone;
            from.CTRL_Shoot(canonTovar, false, true, 1f, false, Precission, ZalpCount);
            from.Telegraph_RIGHT.SetVisible(false);
            from.telegrCulldownR = 7f;
        }
    }

    /// <summary>
    /// Applies a periodic ShpHPcrd update. The map icon of a player ship on this map is updated
    /// first. Off the map, the matching ship gets a new interpolation target, boarding state, HP,
    /// speed and artefacts, or is destroyed when too far or on another map.
    /// </summary>
    [PunRPC]
    void ShpHPcrd(int UniqueID, bool IsUnderAbordage, int UnderAbordID, Vector3 coord, float Rotation,
        bool ON_MAP, int mapindex,
        int HP1, int HP2, int HP3, float speedT,  int ArtefIndex1, int ArtefIndex2, int ArtefIndex3, int ArtefIndex4, bool IsMe)
    {

        // Sets up a 0.5 s blend from the icon's current position and rotation to the sent ones.
        // The sent coordinates are scaled back down by SCALE_COORD.
        if (IsMe && mapindex == NewGlobalMap.CurrentMapNumber)
        {
            for (int p = 0; p < Ship.MapShipsArray.Length; p ++ )
            {
                MapShip mapShip = Ship.MapShipsArray[p].GetComponent<MapShip>();
                if (mapShip.UniquieID == UniqueID)
                {
                    mapShip.OwnerOnMap = ON_MAP;
                    mapShip.OSM_PrevMustBeHere = mapShip.transform.position;
                    mapShip.OSM_MustBeHere = coord / NewGlobalMap.SCALE_COORD;
                    mapShip.OSM_SyncTime = 0.5f;
                    mapShip.OSM_PrevMustBeRotation = mapShip.transform.localRotation.eulerAngles.z;
                    // Map icons store the rotation negated and turned by 180.
                    mapShip.OSM_MustBeRotation = -Rotation + 180f;
                    break;
                }
            }
        }




        // Updates sent while the sender is on the global map change only its icon, never a world
        // ship.
        if (!ON_MAP)
        {
            for (int i = 0; i < Ship.ShipsArray.Length; i++)
            {

                Ship currShip = Ship.ShipsArray[i].GetComponent<Ship>();

                if (currShip.UniqueID == UniqueID)
                {
                    bool farAway = true;

                    //лимит в 40 юнитов
                    float lensqr = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x, T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z), new Vector2(coord.x, coord.z));
                    // The value from FindDistance2D_opt is compared with 1650. Ships past that are
                    // treated as far away and removed below.
                    farAway = lensqr > 1650f;


                    // A tower takes the update only when the sent case HP is not above its current
                    // case HP, so syncing never raises a tower's HP.
                    if ((!currShip.IsTower) || (currShip.IsTower && HP1 <= currShip.case_HP.Get()))
                    {
                        if (mapindex == NewGlobalMap.CurrentMapNumber && !farAway)
                        {
                            // Moves the old target to PrevMustBeHere and stores the new one
                            // without the map offset, for a 0.5 s blend.
                            currShip.SyncTime = 0.5f;
                            currShip.PrevMustBeHere = currShip.MustBeHere;
                            currShip.MustBeHere = coord - NewGlobalMap.OFFSET;
                            currShip.MustBeRotation = Rotation;
                            if (IsUnderAbordage)
                            {
                                // Pairs a boarding only when this ship has no partner yet. An
                                // existing pair is kept until a packet without the flag clears it.
                                if (currShip.UnderAbordage == null)
                                {
                                    //ищим за кем корабль
                                    for (int j = 0; j < Ship.ShipsArray.Length; j++)
                                    {
                                        Ship testAbordable = Ship.ShipsArray[j].GetComponent<Ship>();
                                        if (testAbordable.UniqueID == UnderAbordID && !testAbordable.DEFEATED && !currShip.DEFEATED)
                                        {
                                            // When the partner is the own ship and it is free,
                                            // both switch to ship view 2 before being linked.
                                            if (testAbordable == T_Core.MyShip)
                                            {
                                                if (T_Core.MyShip.UnderAbordage == null) //если я не за кем сам не я абордажу и абордажный код совпал
                                                {
                                                    currShip.UnderAbordage = testAbordable;
                                                    testAbordable.UnderAbordage = currShip;
                                                    T_Core.MyShip.SetShipView(2);
                                                    currShip.SetShipView(2);
                                                }
                                            }


                                            // Both sides are linked whatever the partner is, and
                                            // all four boarding areas are hidden.
                                            currShip.UnderAbordage = testAbordable;
                                            testAbordable.UnderAbordage = currShip;

                                            currShip.BoardingArea1.SetActive(false);
                                            currShip.BoardingArea2.SetActive(false);
                                            testAbordable.BoardingArea1.SetActive(false);
                                            testAbordable.BoardingArea2.SetActive(false);
                                            break;
                                        }

                                    }
                                }

                            }
                            else
                            {
                                currShip.UnderAbordage = null;
                            }

                            currShip.Ship_TargetSpeed = speedT;

                            currShip.case_HP.Set(HP1);
                            currShip.parus_HP.Set(HP2);
                            currShip.team_HP.Set(HP3);

                            // Open boarding areas close once sail HP is back at 15% of its maximum
                            // or more. With a maximum of 200, that means 30.
                            if (currShip.BoardingArea1 != null && currShip.BoardingArea2 != null)
                            {
                                if (currShip.BoardingArea1.activeSelf || currShip.BoardingArea2.activeSelf)
                                {
                                    if (currShip.parus_HP.Get() >= currShip.Max_HP_parus.Get() * 0.15f)
                                    {
                                        currShip.BoardingArea1.SetActive(false);
                                        currShip.BoardingArea2.SetActive(false);
                                    }
                                }
                            }

                            //артефакты ток для таргета
                            currShip.ArtefactOnBoard[0] = ArtefIndex1;
                            currShip.ArtefactOnBoard[1] = ArtefIndex2;
                            currShip.ArtefactOnBoard[2] = ArtefIndex3;
                            currShip.ArtefactOnBoard[3] = ArtefIndex4;

                            // After the artefact slots are set, ResetMyArtefacts applies them.
                            // DamageShip with zero damage then refreshes the displays.
                            currShip.ResetMyArtefacts();


                            currShip.DamageShip(0, 0, 0, 0, true);//обновляем 
                        }
                        else 
                        {
                            // Too far or on another map: an ordinary ship is destroyed, and the
                            // next Shp packet may spawn it again. Towers are kept.
                            if (!currShip.IsTower)
                            {
                                Debug.Log("call destruction");
                                Destroy(currShip.gameObject);
                            }
                        }

                    }

                    break;
                }
            }
        }
       
    }
    /// <summary>
    /// Changes only when the received state differs, so repeated packets do not stack effects.
    /// </summary>
    [PunRPC]
    void Rain(bool setter) //для дождя
    {
        if (Events.RAIN != setter) 
        {
            Events.RAIN = setter;


                // Precision, fire time and fog are changed only when rain starts; stopping rain
                // does not undo them.
                if(setter)
                WeatherController.WEA_PrecissinOffset -= 0.15f;
                if (setter) 
                    WeatherController.WEA_FireTime = 3f;
                if (setter) 
                    Events.FogPowerTarg += 0.015f;
                
                // The first child of the camera is taken as the rain particle system. Its emission
                // follows the state when the camera has any child.
                if(H_camera.CurCamera.transform.childCount != 0)
                H_camera.CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = setter;
        }
    }

    /// <summary>
    /// Replays another client's artefact use with the ships found here. Nothing happens when the
    /// user is not found.
    /// </summary>
    [PunRPC]
    void Artef_USE(int WhoUseID, int slotUse, float power, int OctTargID, int LotTargID, int flameTargID)
    {
        Ship WhoUser = null;
        Ship OctTarget = null;
        Ship LotTarget = null;
        Ship flameTarget = null;

        // One pass fills all four references, keeping the first match for each. A target ID of
        // 50777 never matches, so that target stays null.
        for (int i = 0; i < Ship.ShipsArray.Length; i++)
        {
            Ship curr = Ship.ShipsArray[i].GetComponent<Ship>();
            if (WhoUser == null)
                if (curr.UniqueID == WhoUseID)
                {
                    WhoUser = curr;
                }

            if (OctTarget == null)
                if (curr.UniqueID == OctTargID)
                    if (OctTargID != 50777)
                    {
                        OctTarget = curr;
                    }

            if (LotTarget == null)
                if (curr.UniqueID == LotTargID)
                    if (LotTargID != 50777)
                    {
                        LotTarget = curr;
                    }

            if (flameTarget == null)
                if (curr.UniqueID == flameTargID)
                    if (flameTargID != 50777)
                    {
                        flameTarget = curr;
                    }
        }




        if (WhoUser != null)
        {
            WhoUser.RunArtefact(slotUse, power, OctTarget, LotTarget, flameTarget, false, false);
        }
    }

    /// <summary>
    /// Applies HP and defeat sent by ShpFrmClnt. The own ship is skipped, so no remote packet can
    /// change local HP this way.
    /// </summary>
    [PunRPC]
    void ShpHPfromClient(int UniqueID, int HPmx_c, int HPmx_t, bool defeated)
    {
        for (int i = 0; i < Ship.ShipsArray.Length; i++)
        {
            if (Ship.ShipsArray[i] != T_Core.MyShip.gameObject)
            {
                Ship ship = Ship.ShipsArray[i].GetComponent<Ship>();
                if (ship.UniqueID == UniqueID)
                {
                    ship.case_HP.Set(HPmx_c);
                    ship.team_HP.Set(HPmx_t);
                    ship.DEFEATED = defeated;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shares an XP gain together with the own ship's ID.
    /// </summary>
    public void GainXP_call(int cnt)
    {
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("giveXP", PhotonTargets.Others, cnt, T_Core.MyShip.UniqueID );
        }
    }

    [PunRPC]
    void giveXP(int cnt, int ID)
    {
        if (NEW_UI_aditional.singletone.UI_fight.activeSelf) //даём только в бою, ибо при квестах нарушается баланс, если убивать во время квеста, когда он почти дан, тада мы получим инфу, о столкновении бесполезно весь квест
        {
            // True when the sent ID matches a ship other than the own ship. Only then is XP
            // granted.
            bool SameFraction = false;
            for (int i = 0; i < Ship.ShipsArray.Length; i++)
            {
                if (Ship.ShipsArray[i] != T_Core.MyShip.gameObject)
                {
                    Ship ship = Ship.ShipsArray[i].GetComponent<Ship>();
                    if (ship.UniqueID == ID)
                    {
                        SameFraction = true;
                        break;
                    }
                }
            }

            if (SameFraction)
            {
                //уменьшаем в два раза, но не ниже 1 (ибо худ.фракция)
                if (cnt > 1)
                {
                    // Halved with integer division, never below 1: 7 gives 3, 3 gives 1, 2 gives
                    // 1. Values of 1 or less stay as they are.
                    cnt = cnt / 2;
                    if (cnt <= 1) { cnt = 1; }
                }
                ConfigPanel.ChangeXpPoints(cnt, true);
            }
        }
    }


    //разработка (для достижениев)
    [PunRPC]
    void DevMet()
    {
        // Below 50, the counter for achievement 14 jumps to 100, the achievement unlocks and the
        // button's second child is shown. Values at 50 or above are left alone.
        if (H_Achieves.AchValue[14].Get() < 50)
        {
            H_Achieves.AchValue[14].Set(100);
            H_Achieves.UnlockAchieve(14, true);
            H_Achieves.singletone.AchievesAsBtn[14].transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Counts each distinct sender name at most once towards achievement 14. It unlocks when the
    /// count reaches exactly 10.
    /// </summary>
    [PunRPC]
    void DevMeterMeet(string nameYouMeet)
    {
        bool alreadyMet = false;
        // The whole array is checked, so a name seen in any slot counts as met.
        for (int i = 0; i < H_Achieves.reciverNames.Length; i++)
        {
            if (H_Achieves.reciverNames[i] == nameYouMeet)//если совпал ник то уже нечего не делаем
            {
                alreadyMet = true;
            }
        }
        if (!alreadyMet)
        {
            bool nameStored = false;
            for (int i = 0; i < H_Achieves.reciverNames.Length; i++)
            {
                // A slot holding a single space counts as free. The name is stored in the first
                // such slot, and only a stored name adds to the count.
                if (H_Achieves.reciverNames[i] == " ")
                {
                    H_Achieves.reciverNames[i] = nameYouMeet;
                    nameStored = true;
                    break;
                }
            }

            // Counting stops at 10, so later names never push the value past the unlock point.
            if (nameStored)
                if (H_Achieves.AchValue[14].Get() < 10)
                {
                    H_Achieves.AchValue[14] += 1;
                    if (H_Achieves.AchValue[14].Get() == 10)
                    {
                        H_Achieves.UnlockAchieve(14, true);
                    }
                }
        }
    }

    /// <summary>
    /// Handles the full ship description from the first broadcast. It fixes the fraction index and
    /// records player names. It keeps the sender's global-map icon current, then updates, spawns or
    /// destroys the matching world ship.
    /// </summary>
    [PunRPC]
    void Shp(int LinkParam, int UniqueID, Vector3 coord, float rot, bool ONMAP, int MapIndex, float Poison, bool FireShip, float Blindness, bool Surrender, int FlagIndex, int FracIndex, int HerbIndex, int CaseColor, int HPmx_c, int HPmx_p, int HPmx_t, int dCase, int dPars, int dTeam, int DecoInx_Aura, int DecoInx_Bort, int DecoInx_Nose, int DecoInx_Path, int DecoInx_Watr, string NaME, bool AllayToAll )
    {
        int FracIndexPrimal = FracIndex;
        // Below 500, up to three 100s are taken off, then 100 may be added back. For example, 305
        // goes 205, 105, 5. A bare 200 stops at 100, because only values strictly above 100 are
        // reduced. FracIndexPrimal keeps the raw value for the flags.
        if (FracIndex < 500)
        {
            //раз пакет пришел значит очищаем надежный флаг путём его высчитывания ((<100> -действующий флаг) - 100)
            if (FracIndex > 100)
            {
                FracIndex = FracIndex - 100;
            }
            if (FracIndex > 100)
            {
                FracIndex = FracIndex - 100;
            }
            if (FracIndex > 100)
            {
                FracIndex = FracIndex - 100;
            }

            // 100 +100 +100 = 300 +5 чтение каждого кадра
            if (T_Core.MyShip.gameObject.layer != 11 && FracIndex != T_Core.MyShip.FracIndex && !AllayToAll)
                if (NaME.Length > 1 && MUL_ALL_ALLY)
                {
                    //скип дабы тачки совместной игры не ушли с обычных фракций
                }
                else
                {
                    // Adds 100 when this client is not on layer 11, the fraction differs from the
                    // own ship's, and the sender sent no ally flag. A named sender is exempt while
                    // this client has MUL_ALL_ALLY on. For example, 5 against own 3 becomes 105.
                    FracIndex = FracIndex + 100;
                }
        }


        //Ебучий плеер лист
        if (NaME.Length > 1)
        {
            // Only names longer than one character are listed. Slots 1–10 are searched so a name
            // is added once.
            bool foundDubl = false;
            for (int i = 1; i < PlayersNameList.Length; i++)
            {
                if (PlayersNameList[i] == NaME)
                {
                    foundDubl = true;
                    break;
                }
            }
            if (!foundDubl)
            {
                // The name goes into the first empty slot. When all ten are taken it is not
                // listed, but the label is still rebuilt.
                for (int i = 1; i < PlayersNameList.Length; i++)
                {
                    if (PlayersNameList[i] == null || PlayersNameList[i] == string.Empty)
                    {
                        PlayersNameList[i] = NaME;
                        break;
                    }
                }

                RefreshPlayerList();
            }
        }

        // Keeps a global-map icon for each named ship on the current map, updated in place or
        // created on first sight.
        if (NaME.Length > 1 && MapIndex == NewGlobalMap.CurrentMapNumber) //дорисовка на глобальной карте
        {
            bool foundEX = false;
            for (int p = 0; p < Ship.MapShipsArray.Length; p++)
            {
                // Icon lookup is skipped when the packet carries the own ship's ID, so no icon is
                // created for it.
                if (T_Core.MyShip.UniqueID != UniqueID)
                {
                    MapShip mapShip = Ship.MapShipsArray[p].GetComponent<MapShip>();
                    if (mapShip.UniquieID == UniqueID)
                    {
                        foundEX = true;
                        mapShip.Fraction = FracIndex;//всулниваем фракцию
                        // Icon flags use the raw fraction value; Fraction stores the adjusted one.
                        mapShip.transform.GetChild(0).GetChild(3).GetComponent<H_Flag>().SetFlag(FracIndexPrimal);
                        mapShip.transform.GetChild(0).GetChild(4).GetComponent<H_Flag>().SetFlag(FracIndexPrimal);
                        mapShip.OwnerOnMap = ONMAP;
                        break;
                    }
                }
            }

            if (!foundEX && MapIndex == NewGlobalMap.CurrentMapNumber)
            {
                // A new icon is placed at the sent position scaled down by SCALE_COORD and
                // parented next to the own map marker. Its local rotation is then reset.
                GameObject mapShipObject = Instantiate(OtherShipOnMap_Prefab, coord / NewGlobalMap.SCALE_COORD, H_math.ZeroAngle);
                mapShipObject.transform.parent = NewGlobalMap.singletone.ShipPoint.parent;
                mapShipObject.transform.localRotation = H_math.ZeroAngle;

                int newSize = Ship.MapShipsArray.Length + 1;
                // MapShipsArray grows by one per new icon and the icon is stored in the last slot.
                System.Array.Resize<GameObject>(ref Ship.MapShipsArray, newSize);
                Ship.MapShipsArray[newSize - 1] = mapShipObject;
                MapShip newMapShip = mapShipObject.GetComponent<MapShip>();
                newMapShip.UniquieID = UniqueID;
                newMapShip.Fraction = FracIndex;
                newMapShip.OwnerOnMap = ONMAP;
                // WasFraction is set one below Fraction.
                newMapShip.WasFraction = FracIndex - 1;
                newMapShip.PlayerName.text = "\n\n\n" + NaME;
                newMapShip.transform.GetChild(0).GetChild(3).GetComponent<H_Flag>().SetFlag(FracIndexPrimal);
                newMapShip.transform.GetChild(0).GetChild(4).GetComponent<H_Flag>().SetFlag(FracIndexPrimal);
            }

        }
       
   


        // Off-map packets update or spawn the world ship; on-map packets destroy it.
        if (!ONMAP)
        {
            bool shipExists = false;
            for (int i = 0; i < Ship.ShipsArray.Length; i++)
            {
                if (Ship.ShipsArray[i] != T_Core.MyShip.gameObject)
                {
                    Ship existingShip = Ship.ShipsArray[i].GetComponent<Ship>();

                    if (existingShip.UniqueID == UniqueID)
                    {
                        shipExists = true;
                        // A ship on the same map gets status, HP limits, defences and flags. A
                        // ship on another map is destroyed, and the loop stops after the first
                        // match.
                        if (MapIndex == NewGlobalMap.CurrentMapNumber)
                        {
                            existingShip.ESC_SURREND = Surrender;
                            existingShip.PoisonTimer = Poison;
                            existingShip.FireOnShip = FireShip;
                            existingShip.BlindTimer = Blindness;
                            existingShip.Max_HP_case.Set(HPmx_c);
                            existingShip.Max_HP_parus.Set(HPmx_p);
                            existingShip.Max_HP_team.Set(HPmx_t);
                            existingShip.DefenceCase = dCase;
                            existingShip.DefenceParus = dPars;
                            existingShip.DefenceTeam = dTeam;

                            existingShip.SetFlag(FlagIndex, false);

                            // The marker is rebuilt only when the fraction changes. The old one is
                            // destroyed and a copy of T_Core.MySelf.Marker is attached at the
                            // ship's origin.
                            int prevFraction = existingShip.FracIndex;
                            if (prevFraction != FracIndex)
                            {
                                if (existingShip.MyMarker != null)
                                {
                                    Destroy(existingShip.MyMarker);
                                }


                                GameObject marker = Instantiate(T_Core.MySelf.Marker);
                                existingShip.MyMarker = marker;
                                existingShip.MyMarker.transform.SetParent(existingShip.transform);
                                existingShip.MyMarker.transform.localPosition = Vector3.zero;



                                // Adjusted indices below 100 get the blue outline, bar and
                                // background colours. Marked indices hide child 6 instead.
                                if (FracIndex < 100)
                                {
                                    existingShip.MyMarker.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32(85, 208, 255, 155);//окантовка
                                    existingShip.MyMarker.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32(13, 88, 176, 144);//прогресс бар синий
                                    existingShip.MyMarker.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32(68, 177, 255, 152);//бэкграунд прогресса баар
                                }
                                else
                                {
                                    existingShip.MyMarker.transform.GetChild(6).gameObject.SetActive(false);
                                }

                                //постановка ника
                                if (existingShip.MyMarker.transform.GetChild(8).GetComponent<Text>() != null)
                                {
                                    // The label comes from child 8 of the new marker; the name is
                                    // shown on it below.
                                    existingShip.MyMarkerLabel = existingShip.MyMarker.transform.GetChild(8).GetComponent<Text>();
                                }
                                existingShip.SetFlag(FracIndex, true);
                            }

                            existingShip.SetHerb(HerbIndex);
                            existingShip.SetCaseColor(CaseColor);
                            existingShip.SetDecor_Aura(DecoInx_Aura);
                            existingShip.SetDecor_Bort(DecoInx_Bort);
                            existingShip.SetDecor_Nose(DecoInx_Nose);
                            existingShip.SetDecor_Patch(DecoInx_Path);
                            existingShip.SetDecor_Water(DecoInx_Watr);

                            existingShip.MultiplayerName = NaME;

                            // A name longer than one character marks the ship as a player: the
                            // label shows the name and is_AI is cleared.
                            if (NaME.Length > 1)
                                if (existingShip.MyMarker != null)
                                {
                                    existingShip.MyMarkerLabel.gameObject.SetActive(true);
                                    existingShip.MyMarkerLabel.text = NaME;
                                    existingShip.is_AI = false;
                                }
                        }
                        else //если другая карта
                        {
                            Debug.Log("call destruction");
                            Destroy(existingShip.gameObject);
                        }

                        break;
                    }
                }
            }

            bool farAway = true;
            if (!shipExists)
            {
                //лимит в 40 юнитов
                float lensqr = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x, T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z), new Vector2(coord.x, coord.z));
                // New ships are spawned only within 40 units, compared as 40 × 40 = 1600 with the
                // value from FindDistance2D_opt.
                farAway = lensqr > (40f * 40f);
            }

            if (!farAway && !shipExists && MapIndex == NewGlobalMap.CurrentMapNumber)
            {
                ShipParams enemyParams = null;
                // A LinkParam of zero or more spawns by that index through InitShipAsPlayer. A
                // negative value picks enemy parameters: -1 gives index 0 and -3 gives index 2.
                if (LinkParam >= 0)
                {
                    enemyParams = null;
                }
                else
                {
                    int paramIndex = -LinkParam - 1;
                    // An enemy index outside ShipParams ends the whole handler without spawning.
                    if (paramIndex < 0 || paramIndex >= ShipListLoader.SingletoneEnemy.ShipParams.Count())
                    {
                        return;
                    }
                    enemyParams = ShipListLoader.SingletoneEnemy.ShipParams[paramIndex];
                }
                //Kraken_unique // Kraken_unique_small
                if (enemyParams != null && (
                    enemyParams.ID == "SYS_kraken" || enemyParams.ID == "SYS_kraken_small" || enemyParams.ID == "SYS_unicorn" ||
                    enemyParams.ID == "SYS_crab" || enemyParams.ID == "SYS_crab_small" || enemyParams.ID == "SYS_dragon"
                    ))
                {
                    // These system IDs are never spawned. The MicroEvent ship with the same
                    // UniqueID is reactivated at the sent spot and rotation instead, and the ship
                    // list rebuilt. Ships already active are left alone.
                    MicroEvent[] microEvents = (MicroEvent[])GameObject.FindObjectsOfType(typeof(MicroEvent));
                    for (int s = 0; s < microEvents.Length; s++)
                    {
                        for (int n = 0; n < microEvents[s].ReqToKill.Length; n++)
                            if (microEvents[s].ReqToKill[n] != null)
                            {
                                if (microEvents[s].ReqToKill[n].UniqueID == UniqueID)
                                {
                                    if (!microEvents[s].ReqToKill[n].gameObject.activeSelf)
                                    {
                                        microEvents[s].ReqToKill[n].gameObject.SetActive(true);
                                        microEvents[s].ReqToKill[n].transform.position = coord - NewGlobalMap.OFFSET;
                                        Vector3 euler = microEvents[s].ReqToKill[n].transform.rotation.eulerAngles;
                                        euler.y = rot;
                                        microEvents[s].ReqToKill[n].transform.rotation = Quaternion.Euler(euler);
                                        Ship.RecalcShipList();
                                    }
                                }
                            }
                    }
                }
                else
                {
                    if (enemyParams == null)
                    {
                        // Both spawn paths take the offset off the sent x and z and use the sent
                        // rotation.
                        T_Core.MySelf.InitShipAsPlayer(LinkParam, UniqueID, FracIndex, -1, coord.x - NewGlobalMap.OFFSET.x, coord.z - NewGlobalMap.OFFSET.z, rot, false, false, 0.4f);
                    }
                    else
                    {
                        T_Core.MySelf.InitShipAsPlayer(enemyParams, UniqueID, FracIndex, coord.x - NewGlobalMap.OFFSET.x, coord.z - NewGlobalMap.OFFSET.z, rot, false, false, 0.4f, false, false, FracIndexPrimal, null);
                    }
                    // The spawned ship is read back from T_Core.LastSpounedShip, so this must
                    // follow the spawn call straight away.
                    Ship newShip = T_Core.LastSpounedShip;
                    newShip.ESC_SURREND = Surrender;
                    newShip.PoisonTimer = Poison;
                    newShip.FireOnShip = FireShip;
                    newShip.BlindTimer = Blindness;
                    newShip.MustBeHere = coord - NewGlobalMap.OFFSET;
                    newShip.SetFlag(FlagIndex, false);
                    newShip.SetFlag(FracIndex, true);
                    newShip.SetHerb(HerbIndex);
                    newShip.DefenceCase = dCase;
                    newShip.DefenceParus = dPars;
                    newShip.DefenceTeam = dTeam;
                    newShip.SetCaseColor(CaseColor);
                    newShip.SetDecor_Aura(DecoInx_Aura);
                    newShip.SetDecor_Bort(DecoInx_Bort);
                    newShip.SetDecor_Nose(DecoInx_Nose);
                    newShip.SetDecor_Patch(DecoInx_Path);
                    newShip.SetDecor_Water(DecoInx_Watr);

                    newShip.MultiplayerName = NaME;
                    if (NaME.Length > 1)
                        if (newShip.MyMarker != null)
                        {
                            newShip.MyMarkerLabel.gameObject.SetActive(true);
                            newShip.MyMarkerLabel.text = NaME;
                            newShip.is_AI = false;
                        }
                }
            }
        }
        else
        {
            // The sender is on the global map, so every matching world ship except the own ship is
            // destroyed. There is no break, so duplicates are removed too.
            for (int i = 0; i < Ship.ShipsArray.Length; i++)
            {
                if (Ship.ShipsArray[i] != T_Core.MyShip.gameObject)
                {
                    Ship existingShip = Ship.ShipsArray[i].GetComponent<Ship>();
                    if (existingShip.UniqueID == UniqueID)
                    {
                        Debug.Log("call destruction" + existingShip.gameObject.name);
                        Destroy(existingShip.gameObject);
                    }
                }
            }
        }
    }
}
