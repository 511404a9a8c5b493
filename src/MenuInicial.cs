/*
 * Runs a touch-driven main menu on the camera it sits on, drawn with immediate-mode GUI, where the
 * integer menuIndex picks the screen: main (0), character type (20), model choosers (1 and 19),
 * map list (30), and the loading states (21, 22, and the novoJogo flag). Start loads a
 * semicolon-separated map record list from PlayerPrefs, and OnGUI parses it each event to build
 * the map cards. Update resets the camera rotation each frame and OnGUI may override it, applying
 * it as its last step. Choices go into the static Estatico fields and MenuInicial.mapaIndice
 * before a "Mapa" + index scene is loaded. Until Estatico.splashChave is set, only the splash
 * image is drawn.
 */
using UnityEngine;
using System;


public class MenuInicial : MonoBehaviour
{

    /// <summary>
    /// Button height, set in Start as Screen.width / 9 with integer division before the float
    /// conversion, so a 1000 px wide screen gives 111.
    /// </summary>
    public float altura;
    /// <summary>
    /// Button width, Screen.width / 3 with integer division, so 1000 px gives 333.
    /// </summary>
    public float largura;
    /// <summary>
    /// Selects which branch of OnGUI draws. No button in this class sets 20, 21 or 22; those values
    /// arrive through SetMenuIndex or the public field, and -1 and 2 match no branch here.
    /// </summary>
    public Int32 menuIndex;
    public bool introMenu;
    /// <summary>
    /// Set while a touch drag scrolls the map list and cleared when a new touch begins, so a drag
    /// that ends on a map card does not count as a tap.
    /// </summary>
    private bool movimentando = false;
    /// <summary>
    /// Seconds of splash shown, summed only in repaint events.
    /// </summary>
    private float splashTempo;
    public float tempo;
    /// <summary>
    /// The four posiAtual vectors all start at the screen centre in Start.
    /// </summary>
    public Vector4 posiAtual1;
    public Vector4 posiAtual2;
    public Vector4 posiAtual3;
    public Vector4 posiAtual4;

    /// <summary>
    /// Recomputed every Update from largura and altura; with a 1000 px width the x is 125 + 333 *
    /// 1.5 = 624.5.
    /// </summary>
    Vector4 posiBotao1;
    Vector4 posiBotao2;
    Vector4 posiBotao3;
    Vector4 posiBotao4;


    public GameObject modelo;
    /// <summary>
    /// When true, OnGUI draws the loading screen and loads the chosen map as a one-player game in
    /// that same pass.
    /// </summary>
    private bool novoJogo;

    public Int32 indiceModelo;
    public Int32 indiceTextura;

    public bool multiplayer;

    /// <summary>
    /// Static, so the chosen map number is shared with other classes and is copied into
    /// Estatico.mapaIndice before loading.
    /// </summary>
    public static Int32 mapaIndice = 0;

    /// <summary>
    /// Scroll offset of the map list, changed both by the scroll view and by touch drags.
    /// </summary>
    private Vector2 scrollPosition = new Vector2(0, 0);

    public Texture2D[] mapasFoto;
    public Texture2D[] estrelas;

    /// <summary>
    /// Map records after splitting: a header entry, then one "number,unlocked,stars" entry per map.
    /// </summary>
    private string[] mapas;

    /// <summary>
    /// Counter reset to 1 at the header entry and raised by one after each drawn map card.
    /// </summary>
    private int indiceMapsCarct;

    /// <summary>
    /// Skin whose button and box backgrounds are overwritten per map card; guiNormal is the skin
    /// for everything else.
    /// </summary>
    public GUISkin guiCena;
    public GUISkin guiNormal;

    GameObject cameraPrincipal;

    Quaternion rotCam;

    public bool demoVersion;
    /// <summary>
    /// When true, Update replaces the map list in memory with all maps open and star index 1; the
    /// stored PlayerPrefs string is left as it was.
    /// </summary>
    public bool fasesAbertas;

    [SerializeField] private GameObject panelModel;
    [SerializeField] private GameObject btnPremium;
    /// <summary>
    /// Once true, every map card is enabled whatever its stored unlocked flag says.
    /// </summary>
    private bool unlockedMap;

    public void SetMenuIndex(int index)
    {
        this.menuIndex = index;
    }

    /// <summary>
    /// Hides the premium button, stores the "pr" key so Start calls this again on later runs, and
    /// opens all maps for the map list.
    /// </summary>
    public void UnlockMap()
    {
        this.btnPremium.SetActive(false);
        PlayerPrefs.SetInt("pr", 1);
        this.unlockedMap = true;
    }
    public bool IsUnlockedMaps => unlockedMap;

    void Start()
    {

        Estatico.guiSkin = this.guiNormal;

        indiceMapsCarct = 1;

        // Requires a Camera on this object; its GameObject is the one rotated at the end of each
        // OnGUI.
        cameraPrincipal = GetComponent<Camera>().gameObject;

        this.novoJogo = false;
        Estatico.pausado = false;
        // Both sizes derive from the screen width only, so the proportions hold on any aspect
        // ratio.
        this.altura = Screen.width / 9;
        this.largura = Screen.width / 3;
        this.posiAtual1 = new Vector4((Screen.width / 2), (Screen.height / 2), 0, 0);
        this.posiAtual2 = new Vector4((Screen.width / 2), (Screen.height / 2), 0, 0);
        this.posiAtual3 = new Vector4((Screen.width / 2), (Screen.height / 2), 0, 0);
        this.posiAtual4 = new Vector4((Screen.width / 2), (Screen.height / 2), 0, 0);

        // The first entry acts as a header; a stored list whose header does not match is replaced
        // by the default list, where only map 1 is open and all star counts are 0, and saved back.
        if (PlayerPrefs.HasKey("Mapas"))
        {
            this.mapas = PlayerPrefs.GetString("Mapas").Split(';');
            if (this.mapas[0] != "Mapas_V0.1")
            {
                this.mapas = ("Mapas_V0.1;1,true,0;2,false,0;3,false,0;4,false,0;5,false,0;6,false,0;7,false,0;8,false,0").Split(';');
                PlayerPrefs.SetString("Mapas", string.Join(";", this.mapas));
            }
        }
        else
        {
            this.mapas = ("Mapas_V0.1;1,true,0;2,false,0;3,false,0;4,false,0;5,false,0;6,false,0;7,false,0;8,false,0").Split(';');
            PlayerPrefs.SetString("Mapas", string.Join(";", this.mapas));
        }

        // Only the key's presence is checked, not its value.
        if (PlayerPrefs.HasKey("pr"))
        {
            UnlockMap();
        }
    }

    void Update()
    {
        if (this.fasesAbertas)
        {
            // Runs every frame, so while the flag is set, any change to mapas made in between is
            // overwritten.
            this.mapas = ("Mapas_V0.1;1,true,1;2,true,1;3,true,1;4,true,1;5,true,1;6,true,1;7,true,1;8,true,1").Split(';');
        }

        // Update runs before OnGUI in a frame, so the model screens can set identity afterwards;
        // every other screen keeps this 180 degree yaw.
        rotCam = Quaternion.Euler(0f, 180f, 0f);

        // Four stacked slots: the first is 1.5 altura tall and the others start at 1.5, 2.5 and
        // 3.5 altura below Screen.height / 2.75.
        posiBotao1 = new Vector4((Screen.width / 8) + (largura * (1.5f)), (Screen.height / 2.75f), largura, altura * 1.5f);
        posiBotao2 = new Vector4((Screen.width / 8) + (largura * (1.5f)), ((Screen.height / 2.75f) + altura * 1.5f), largura, altura);
        posiBotao3 = new Vector4((Screen.width / 8) + (largura * (1.5f)), ((Screen.height / 2.75f) + altura * 2.5f), largura, altura);
        posiBotao4 = new Vector4((Screen.width / 8) + (largura * (1.5f)), ((Screen.height / 2.75f) + altura * 3.5f), largura, altura);
    }

    void OnGUI()
    {

        GUI.depth = 1;

        GUI.skin = this.guiNormal;
        // Font sizes follow the screen width; at 1080 px a button gets 72 and a label 49.
        this.guiNormal.button.fontSize = Screen.width / 15;
        this.guiNormal.label.fontSize = Screen.width / 22;

        if (Estatico.splashChave)
        {
            // Hidden on every pass and shown again only while screen 1 or 19 is drawn, so leaving
            // those screens hides it.
            this.panelModel.SetActive(false);

            // First model chooser: a panel on the right third of the screen with Select at the
            // top, BODDY and SKIN arrow pairs, and Back at the bottom.
            if (this.menuIndex == 1)
            {
                // Called on each GUI event so the chosen model stays shown while this screen is
                // open.
                GetComponent<EscolherModelo>().escolher(this.indiceModelo, this.indiceTextura);

                this.panelModel.SetActive(true);
                this.rotCam = Quaternion.identity;

                // Screen.width / 3 is integer division, so the panel width is a whole number of
                // pixels.
                float width = Screen.width / 3;
                float height = Screen.height;

                GUILayout.BeginArea(new Rect(Screen.width - width, 0, width, height));

                GUILayout.BeginVertical();

                GUILayout.Space(10);

                GUILayout.BeginHorizontal();

                // Centres a button two thirds as wide as the panel; at width 360 the button is 240
                // wide and the space is 60.
                GUILayout.Space((width - (width / 1.5f)) / 2);

                if (GUILayout.Button("Select", GUILayout.Width(width / 1.5f), GUILayout.Height(width / 1.5f / 3)))
                {
                    // Every model renderer is turned off before leaving so no model shows over the
                    // map list.
                    GameObject[] modelos = GetComponent<EscolherModelo>().modelos;
                    foreach (GameObject mn in modelos)
                    {
                        mn.GetComponent<Renderer>().enabled = false;
                    }

                    if (!this.multiplayer)
                    {
                        this.menuIndex = 30;
                    }
                    else
                    {
                        this.menuIndex = 30;
                    }
                }
                GUILayout.EndHorizontal();

                // Nested areas take coordinates relative to the right-side panel, so this box
                // starts at one sixth of the screen height inside it.
                GUILayout.BeginArea(new Rect((width / 2) - (width / 2.5f), (height / 6) - 0, (width / 1.25f), height / 3), "");

                GUILayout.BeginVertical("box");

                GUILayout.Label("BODDY");

                GUILayout.BeginHorizontal(GUILayout.Width(width / 1.5f));

                // Spreads the two arrow buttons across the box; at width 360 the box is 288 wide,
                // the arrows take 2 * 112.5 = 225, leaving 63 split into thirds of 21.
                GUILayout.Space(((width / 1.25f) - ((width / 3.2f) * 2)) / 3);

                if (GUILayout.Button("<", "CetaEsq", GUILayout.Height(width / 3.2f), GUILayout.Width(width / 3.2f)))
                {
                    // No range check on the index here; the new value is copied to Estatico and
                    // handed to escolher as it is.
                    this.indiceModelo--;
                    Estatico.indiceModelo = this.indiceModelo;
                    GetComponent<EscolherModelo>().escolher(this.indiceModelo, this.indiceTextura);
                }
                if (GUILayout.Button(">", "CetaDir", GUILayout.Height(width / 3.2f), GUILayout.Width(width / 3.2f)))
                {
                    this.indiceModelo++;
                    Estatico.indiceModelo = this.indiceModelo;
                    GetComponent<EscolherModelo>().escolher(this.indiceModelo, this.indiceTextura);
                }

                GUILayout.EndHorizontal();

                GUILayout.Space(10);

                GUILayout.EndVertical();

                GUILayout.EndArea();

                GUILayout.BeginArea(new Rect((width / 2) - (width / 2.5f), (height / 2), (width / 1.25f), height / 3), "");

                GUILayout.BeginVertical("box");

                GUILayout.Label("SKIN");

                GUILayout.BeginHorizontal(GUILayout.Width(width / 1.5f));

                GUILayout.Space(((width / 1.25f) - ((width / 3.2f) * 2)) / 3);

                if (GUILayout.Button("<", "CetaEsq", GUILayout.Height(width / 3.2f), GUILayout.Width(width / 3.2f)))
                {
                    this.indiceTextura--;
                    Estatico.indiceTexturas = this.indiceTextura;
                    GetComponent<EscolherModelo>().escolher(this.indiceModelo, this.indiceTextura);
                }
                if (GUILayout.Button(">", "CetaDir", GUILayout.Height(width / 3.2f), GUILayout.Width(width / 3.2f)))
                {
                    this.indiceTextura++;
                    Estatico.indiceTexturas = this.indiceTextura;
                    GetComponent<EscolherModelo>().escolher(this.indiceModelo, this.indiceTextura);
                }

                GUILayout.EndHorizontal();

                GUILayout.Space(10);

                GUILayout.EndVertical();

                GUILayout.EndArea();

                // Pushes the Back button down to near the bottom of the panel, below the two
                // boxes.
                GUILayout.Space(height / 1.4f);

                GUILayout.BeginHorizontal();

                GUILayout.Space((width - (width / 1.5f)) / 2);

                if (Input.GetKeyDown(KeyCode.Escape) || GUILayout.Button("Back", GUILayout.Width(width / 1.5f), GUILayout.Height(width / 1.5f / 3)))
                {
                    GameObject[] modelos = GetComponent<EscolherModelo>().modelos;
                    foreach (GameObject mn in modelos)
                    {
                        mn.GetComponent<Renderer>().enabled = false;
                    }
                    this.menuIndex = 0;
                    // The room is left on Back from this screen whether or not multiplayer is on.
                    GoogleNetwork.NetworkManager.singleton.LeaveTheRoom();
                    // Leaves this OnGUI, so the Escape that came back here does not reach the main
                    // screen's quit below in the same frame.
                    GUIUtility.ExitGUI();
                }

                GUILayout.EndHorizontal();

                GUILayout.EndVertical();

                GUILayout.EndArea();
            }
            // Same layout as screen 1, but it drives escolher2 and the modelos2 set, and its Ok
            // button ends the choice.
            if (this.menuIndex == 19)
            {
                GetComponent<EscolherModelo>().escolher2(this.indiceModelo, this.indiceTextura);

                this.panelModel.SetActive(true);
                this.rotCam = Quaternion.identity;

                float width = Screen.width / 3;
                float height = Screen.height;

                GUILayout.BeginArea(new Rect(Screen.width - width, 0, width, height));

                GUILayout.BeginVertical();

                GUILayout.Space(10);

                GUILayout.BeginHorizontal();

                GUILayout.Space((width - (width / 1.5f)) / 2);

                if (GUILayout.Button("Ok", GUILayout.Width(width / 1.5f), GUILayout.Height(width / 1.5f / 3)))
                {
                    GameObject[] modelos = GetComponent<EscolherModelo>().modelos2;
                    foreach (GameObject mn in modelos)
                    {
                        mn.GetComponent<Renderer>().enabled = false;
                    }

                    // One player: novoJogo makes the loading block further down this same OnGUI
                    // pass load "Mapa" plus the current mapaIndice.
                    if (!this.multiplayer)
                    {
                        this.novoJogo = true;
                    }
                    else
                    {
                        // Multiplayer hands control to NetworkMenu: menuIndex 2 matches no branch
                        // here, and NetworkMenu is enabled with its entrando flag set.
                        this.menuIndex = 2;
                        GetComponent<NetworkMenu>().enabled = true;
                        GetComponent<NetworkMenu>().entrando = true;
                    }
                }

                GUILayout.EndHorizontal();

                GUILayout.BeginArea(new Rect((width / 2) - (width / 2.5f), (height / 6) - 0, (width / 1.25f), height / 3), "");

                GUILayout.BeginVertical("box");

                GUILayout.Label("BODDY");

                GUILayout.BeginHorizontal(GUILayout.Width(width / 1.5f));

                GUILayout.Space(((width / 1.25f) - ((width / 3.2f) * 2)) / 3);

                if (GUILayout.Button("<", "CetaEsq", GUILayout.Height(width / 3.2f), GUILayout.Width(width / 3.2f)))
                {
                    this.indiceModelo--;
                    Estatico.indiceModelo = this.indiceModelo;
                    GetComponent<EscolherModelo>().escolher2(this.indiceModelo, this.indiceTextura);
                }
                if (GUILayout.Button(">", "CetaDir", GUILayout.Height(width / 3.2f), GUILayout.Width(width / 3.2f)))
                {
                    this.indiceModelo++;
                    Estatico.indiceModelo = this.indiceModelo;
                    GetComponent<EscolherModelo>().escolher2(this.indiceModelo, this.indiceTextura);
                }

                GUILayout.EndHorizontal();

                GUILayout.Space(10);

                GUILayout.EndVertical();

                GUILayout.EndArea();

                GUILayout.BeginArea(new Rect((width / 2) - (width / 2.5f), (height / 2), (width / 1.25f), height / 3), "");

                GUILayout.BeginVertical("box");

                GUILayout.Label("SKIN");

                GUILayout.BeginHorizontal(GUILayout.Width(width / 1.5f));

                GUILayout.Space(((width / 1.25f) - ((width / 3.2f) * 2)) / 3);

                if (GUILayout.Button("<", "CetaEsq", GUILayout.Height(width / 3.2f), GUILayout.Width(width / 3.2f)))
                {
                    this.indiceTextura--;
                    Estatico.indiceTexturas = this.indiceTextura;
                    GetComponent<EscolherModelo>().escolher2(this.indiceModelo, this.indiceTextura);
                }
                if (GUILayout.Button(">", "CetaDir", GUILayout.Height(width / 3.2f), GUILayout.Width(width / 3.2f)))
                {
                    this.indiceTextura++;
                    Estatico.indiceTexturas = this.indiceTextura;
                    GetComponent<EscolherModelo>().escolher2(this.indiceModelo, this.indiceTextura);
                }

                GUILayout.EndHorizontal();

                GUILayout.Space(10);

                GUILayout.EndVertical();

                GUILayout.EndArea();

                GUILayout.Space(height / 1.4f);

                GUILayout.BeginHorizontal();

                GUILayout.Space((width - (width / 1.5f)) / 2);

                if (Input.GetKeyDown(KeyCode.Escape) || GUILayout.Button("Back", GUILayout.Width(width / 1.5f), GUILayout.Height(width / 1.5f / 3)))
                {
                    GameObject[] modelos = GetComponent<EscolherModelo>().modelos2;
                    foreach (GameObject mn in modelos)
                    {
                        mn.GetComponent<Renderer>().enabled = false;
                    }
                    // Only the multiplayer path clears the connection flag and leaves the room;
                    // both paths return to the main screen.
                    if (multiplayer)
                    {
                        Estatico.conectado = false;
                        this.menuIndex = 0;
                        GoogleNetwork.NetworkManager.singleton.LeaveTheRoom();
                    }
                    else
                    {
                        this.menuIndex = 0;
                    }
                    // As on screen 1: leaves this OnGUI before the main screen's quit below.
                    GUIUtility.ExitGUI();
                }

                GUILayout.EndHorizontal();

                GUILayout.EndVertical();

                GUILayout.EndArea();
            }

            // Map list: a title band, a horizontal scroll view of map cards, and a Back button in
            // the top-right corner.
            if (this.menuIndex == 30)
            {
                // Shown on each pass while maps are locked; tapping a map card hides it again.
                if (!IsUnlockedMaps)
                {
                    this.btnPremium.SetActive(true);
                }

                GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
                GUILayout.BeginVertical();

                GUILayout.BeginHorizontal();

                GUILayout.Space(Screen.width / 6);

                GUILayout.Label("", "Maps", GUILayout.Width((Screen.width / 3) * 2), GUILayout.Height((Screen.width / 3) * 2 / 3));

                GUILayout.EndHorizontal();

                // Touches are read on every OnGUI event, but a drag moves the scroll only in the
                // frame's one repaint event. Only the top 80% of the screen in GUI coordinates
                // scrolls the list; touch y counts up from the bottom edge, so the Maps title band
                // is the part that does not scroll.
                for (var i = 0; i < Input.touchCount; ++i)
                {
                    Touch touch = Input.GetTouch(i);
                    // The touch must lie inside the screen on both axes before its drag phase is
                    // used.
                    if (touch.position.x > 0)
                    {
                        if (touch.position.x < Screen.width)
                        {
                            if (touch.position.y > 0)
                            {
                                if (touch.position.y < Screen.height / 1.25f)
                                {
                                    if (touch.phase == TouchPhase.Began)
                                    {
                                        this.movimentando = false;
                                    }
                                    if (touch.phase == TouchPhase.Moved && Event.current.type == EventType.Repaint)
                                    {
                                        this.scrollPosition = this.scrollPosition - touch.deltaPosition;
                                        this.movimentando = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // The scroll view returns the offset it may have changed itself, so the touch drag
                // above and the view both feed the same field.
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, "scrollview");

                GUILayout.BeginHorizontal(); //--------------------------- Botões de Ação

                // Card drawing uses guiCena and is switched back to guiNormal after the loop, so
                // the Back button and later screens keep the normal look.
                GUI.skin = this.guiCena;

                foreach (string mapa in mapas)
                {
                    // The header entry draws nothing and only resets the card counter.
                    if (mapa != "Mapas_V0.1")
                    {
                        string[] campos = mapa.Split(',');
                        // For the entry "3,false,0": stars is 0, map number is 3, and the card is
                        // disabled unless maps are unlocked, because bool.Parse gives false.
                        int indiceEstrelas = int.Parse(campos[2]);
                        int numeroMapa = int.Parse(campos[0]);
                        // Map 1 is always playable; the others use the stored flag unless
                        // UnlockMap has run.
                        if (numeroMapa == 1)
                        {
                            GUI.enabled = true;
                        }
                        else
                        {
                            if (unlockedMap)
                            {
                                GUI.enabled = true;
                            }
                            else
                            {
                                GUI.enabled = bool.Parse(campos[1]);
                            }
                        }

                        // Styles are changed just before this card is drawn, so each card shows
                        // its own star image and photo. estrelas needs an entry for every star
                        // value, and mapasFoto is indexed by map number, so maps 1 to 8 need at
                        // least nine photos.
                        guiCena.button.normal.background = estrelas[indiceEstrelas];
                        guiCena.button.hover.background = estrelas[indiceEstrelas];
                        guiCena.button.active.background = estrelas[indiceEstrelas];
                        guiCena.button.focused.background = estrelas[indiceEstrelas];

                        guiCena.box.normal.background = mapasFoto[numeroMapa];
                        guiCena.box.hover.background = mapasFoto[numeroMapa];
                        guiCena.box.active.background = mapasFoto[numeroMapa];
                        guiCena.box.focused.background = mapasFoto[numeroMapa];

                        GUILayout.BeginHorizontal("Box");

                        // A click counts only when no drag was made since the last touch began.
                        if (GUILayout.Button("", GUILayout.Width(Screen.height / 1.75f), GUILayout.Height(Screen.height / 1.75f)) && !movimentando)
                        {
                            this.btnPremium.SetActive(false);

                            // In the demo build every map except 1 opens the market link instead
                            // of starting.
                            if (demoVersion && numeroMapa != 1)
                            {
                                Application.OpenURL("market://details?id=com.FenvoRa.Raccon");
                            }
                            else
                            {
                                // Model and texture indices are applied once more before the map
                                // starts.
                                GetComponent<EscolherModelo>().escolher(this.indiceModelo, this.indiceTextura);

                                MenuInicial.mapaIndice = numeroMapa;

                                // Leaves the map list; for one player the novoJogo flag then loads
                                // the map later in this same pass.
                                this.menuIndex = 2;

                                // The static Estatico.multiplayer flag is read here, not the
                                // field. Both are set together by the 1 Player, 2 Players and
                                // Back buttons.
                                if (!Estatico.multiplayer)
                                {
                                    this.novoJogo = true;
                                }
                                else
                                {
                                    GetComponent<NetworkMenu>().MapaEscolhido();
                                }

                            }

                        }
                        GUILayout.EndHorizontal();
                        GUILayout.Space(10);
                        indiceMapsCarct++;
                    }
                    else
                    {
                        indiceMapsCarct = 1;
                    }
                }

                GUI.skin = this.guiNormal;

                // Cards of locked maps leave GUI.enabled false, so it is restored here or the Back
                // button and later screens would be drawn disabled.
                GUI.enabled = true;

                GUILayout.EndHorizontal(); //------------------------------

                GUILayout.EndScrollView();

                GUILayout.EndVertical();
                GUILayout.EndArea();

                // Back sits in the top-right corner; on a 1200 px wide screen it spans x 890 to
                // 1190, is 120 tall, and starts at one twentieth of the height.
                if (Input.GetKeyDown(KeyCode.Escape) || GUI.Button(new Rect(Screen.width - 10 - (Screen.width / 4), (Screen.height / 20), (Screen.width / 4), (Screen.width / 10)), "Back"))
                {
                    GetComponent<EscolherModelo>().escolher(this.indiceModelo, this.indiceTextura);
                    // Returning clears the chosen map and goes back to the first model chooser.
                    MenuInicial.mapaIndice = 0;
                    this.menuIndex = 1;
                }
            }

            // Loads the chosen map as player 1 in duel mode; screen 22 does the same as player 2.
            if (this.menuIndex == 21)
            {
                Estatico.publicidade.AbrirAnuncio();

                GUI.Box(new Rect(0, 0, Screen.width, Screen.width / 3), "", "Titulo");

                Estatico.pausado = true;

                Estatico.mapaIndice = MenuInicial.mapaIndice;

                // The cena value 1 set here is read by NetworkListener, which is not part of the
                // menu.
                NetworkListener.cena = 1;

                Estatico.jogador = 1;

                Estatico.indiceModelo = this.indiceModelo;
                Estatico.indiceTexturas = this.indiceTextura;
                Estatico.modDuel = true;

                this.guiNormal.label.fontSize = Screen.width / 12;

                GUI.Label(new Rect(0, Screen.height / 2, Screen.width, Screen.height / 2), "LOADING...");

                NetworkMenu.dialogo = "Loading...";

                // The loading label is drawn in the same pass that requests the scene, so it shows
                // until the new scene replaces this one.
                Application.LoadLevel("Mapa" + MenuInicial.mapaIndice);
            }

            if (this.menuIndex == 22)
            {
                Estatico.publicidade.AbrirAnuncio();

                GUI.Box(new Rect(0, 0, Screen.width, Screen.width / 3), "", "Titulo");

                Estatico.pausado = true;

                Estatico.mapaIndice = MenuInicial.mapaIndice;

                NetworkListener.cena = 1;

                Estatico.jogador = 2;

                Estatico.indiceModelo = this.indiceModelo;
                Estatico.indiceTexturas = this.indiceTextura;
                Estatico.modDuel = true;

                this.guiNormal.label.fontSize = Screen.width / 12;

                GUI.Label(new Rect(0, Screen.height / 2, Screen.width, Screen.height / 2), "LOADING...");

                NetworkMenu.dialogo = "Loading...";

                Application.LoadLevel("Mapa" + MenuInicial.mapaIndice);
            }

            // Character type choice: Raccoon opens chooser 1 and Dog opens chooser 19.
            if (this.menuIndex == 20)
            {
                GUI.Box(new Rect(0, 0, Screen.width, Screen.width / 3), "", "Titulo");

                GUILayout.BeginArea(new Rect((Screen.width / 2) - (Screen.width / 6), Screen.height / 2.5f, Screen.width / 3, Screen.width / 2));
                GUILayout.BeginVertical();

                if (GUILayout.Button("Raccoon", GUILayout.Width(Screen.width / 3), GUILayout.Height(Screen.width / 9)))
                {
                    this.menuIndex = 1;
                    GetComponent<EscolherModelo>().escolher(this.indiceModelo, this.indiceTextura);
                }

                GUILayout.Space(5);

                if (GUILayout.Button("Dog", GUILayout.Width(Screen.width / 3), GUILayout.Height(Screen.width / 9)))
                {
                    this.menuIndex = 19;
                    GetComponent<EscolherModelo>().escolher2(this.indiceModelo, this.indiceTextura);
                }

                GUILayout.Space(5);

                if (Input.GetKeyDown(KeyCode.Escape) || GUILayout.Button("Back", GUILayout.Width(Screen.width / 3), GUILayout.Height(Screen.width / 9)))
                {
                    this.menuIndex = 0;
                    Estatico.multiplayer = false;
                    this.multiplayer = false;
                    // As on screen 1: leaves this OnGUI before the main screen's quit below.
                    GUIUtility.ExitGUI();
                }

                GUILayout.EndVertical();
                GUILayout.EndArea();

            }

            // Not tied to menuIndex, so it runs in whatever pass the flag was set, after the
            // screen that set it has been drawn.
            if (this.novoJogo)
            {
                Estatico.publicidade.AbrirAnuncio();

                GUI.Box(new Rect(0, 0, Screen.width, Screen.width / 3), "", "Titulo");

                Estatico.mapaIndice = MenuInicial.mapaIndice;
                // One-player loads clear the static multiplayer flag and set player 1, but unlike
                // 21 and 22 they do not set the duel or pause flags.
                Estatico.multiplayer = false;
                Estatico.jogador = 1;
                Estatico.indiceModelo = this.indiceModelo;
                Estatico.indiceTexturas = this.indiceTextura;

                this.guiNormal.label.fontSize = Screen.width / 12;

                GUI.Label(new Rect(0, Screen.height / 2, Screen.width, Screen.height / 2), "LOADING...");

                Application.LoadLevel("Mapa" + MenuInicial.mapaIndice);
            }

            if (this.menuIndex == 0)
            {
                GUI.Box(new Rect(0, 0, Screen.width, Screen.width / 3), "", "Titulo");

                GUILayout.BeginArea(new Rect((Screen.width / 2) - (Screen.width / 5), Screen.height / 2.5f, Screen.width / 2.5f, Screen.height / 1.25f));
                GUILayout.BeginVertical();

                if (GUILayout.Button("1 Player", GUILayout.Width(Screen.width / 2.5f), GUILayout.Height(Screen.height / 6)))
                {
                    this.multiplayer = false;
                    Estatico.multiplayer = false;
                    this.menuIndex = 1;
                    GetComponent<EscolherModelo>().escolher(this.indiceModelo, this.indiceTextura);
                }
                GUILayout.Space(Screen.height / 100);

                GUI.enabled = true;
                if (GUILayout.Button("2 Players", GUILayout.Width(Screen.width / 2.5f), GUILayout.Height(Screen.height / 6)))
                {
                    // The sign-in call runs before menuIndex becomes -1; no branch in this OnGUI
                    // draws -1, so the menu stays empty until menuIndex is changed elsewhere.
                    GoogleNetwork.NetworkManager.singleton.SignGoogle(null);
                    this.multiplayer = true;
                    Estatico.multiplayer = true;
                    this.menuIndex = -1;
                }

                GUI.enabled = true;

                GUILayout.Space(Screen.height / 100);
                if (GUILayout.Button("Exit", GUILayout.Width(Screen.width / 2.5f), GUILayout.Height(Screen.height / 6)))
                {
                    Estatico.publicidade.AbrirAnuncio();
                    Application.Quit();
                }

                // Escape held on the main screen quits; the other screens' Escape handlers leave
                // OnGUI early so their own Escape does not end up here.
                if (Input.GetKey(KeyCode.Escape))
                {
                    Estatico.publicidade.AbrirAnuncio();
                    Application.Quit();
                }

                GUILayout.EndVertical();
                GUILayout.EndArea();
            }
        }

        if (!Estatico.splashChave)
        {
            // Time.deltaTime is per frame, but OnGUI can run several times per frame, so the time
            // is added only in the one repaint event of a frame.
            if (Event.current.type == EventType.Repaint)
            {
                splashTempo += 1 * Time.deltaTime;
            }
            // The splash stays until about six seconds of repaint time have passed, then the menu
            // takes over.
            if (splashTempo > 6)
            {
                Estatico.splashChave = true;
            }
            // The splash is centred vertically: y is Screen.height / 2 minus Screen.width / 4, and
            // its height is Screen.width / 2, so at 1920 by 1080 it spans y 60 to 1020.
            GUI.Box(new Rect(0, (Screen.height / 2) - (Screen.width / 4), Screen.width, Screen.width / 2), "", "SplashImagem");
        }
        // Applied on every GUI event, after the screens have had their chance to change rotCam.
        cameraPrincipal.transform.rotation = this.rotCam;
    }
}
