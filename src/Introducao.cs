/*
 * Plays an intro in three stages tracked by parte. On a first run, stage 1 shows the images as a
 * flip-book at framesPerSecond. Stage 2 then scales the title up, fades in the author label and
 * enables MenuInicial. Stage 3 snaps both to their final look and removes this component.
 * Estatico.introducao records that the flip-book has played, so later loads start at stage 2.
 */
using UnityEngine;

public class Introducao : MonoBehaviour
{

    private int parte;
    public Object Titulo;
    private GameObject titulo;
    public Object Autor;
    private GameObject autor;
    public Texture2D[] imagens;
    public int framesPerSecond = 30;
    private int index;
    private GameObject video;
    private Color corAutor = new Vector4(0.5f, 0.5f, 0.5f, 0.0f);
    private Color corNormal = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
    private Vector3 tamanhoTitulo = new Vector3(1f, 0.5f, 1f);

	// Use this for initialization
	void Start () {
        if(!Estatico.introducao)
        {
            parte = 1;
            // Default configuration is applied only on the run that plays the flip-book.
            Estatico.ConfigPadrao(false);
        }
	    else
        {
            parte = 2;
        }
        titulo = Instantiate(Titulo) as GameObject;
        titulo.transform.localScale = new Vector3(0.15f, 0.2f, 1f);
        titulo.GetComponent<GUITexture>().color = new Vector4(0.5f, 0.5f, 0.5f, 0);
        autor = Instantiate(Autor) as GameObject;
        autor.GetComponent<GUITexture>().color = new Vector4(0.5f, 0.5f, 0.5f, 0);
        video = new GameObject("Video");
        video.AddComponent<GUITexture>();
        
        video.GetComponent<GUITexture>().pixelInset = new Rect(Screen.width / 2, Screen.height / 2, 0f, 0f);
        titulo.GetComponent<GUITexture>().pixelInset = new Rect(Screen.width / 2 + 25 , Screen.height / 1.25f + 25, -50f, -50f);
        autor.GetComponent<GUITexture>().pixelInset = new Rect((Screen.width / 1.26f) +20 , Screen.height/9, -20f, -20f);
    }
	
	// Update is called once per frame
	void Update () {

        if (parte == 1)
        {
            // The frame comes from time since the game started, not since this component began.
            // For example, at 30 fps with 90 images and Time.time of 2.5, index is 75.
            index = (int)(Time.time * framesPerSecond) % imagens.Length;
            video.GetComponent<GUITexture>().texture = imagens[index];
            // The flip-book ends only on a frame where index lands on the last image.
            if (index >= imagens.Length - 1)
            {
                parte = 2;
                Estatico.introducao = true;
            }
                
        }
        if(parte == 2)
        {
            GetComponent<MenuInicial>().enabled = true;
            Destroy(video);
            autor.GetComponent<GUITexture>().color = corAutor;
            // Lerp by 4 times frame time closes a fixed share of the remaining gap each frame, so
            // the values approach their targets without a set end time.
            titulo.transform.localScale = Vector3.Lerp(titulo.transform.localScale, tamanhoTitulo, 4f * Time.deltaTime);
            corAutor[3] = Mathf.Lerp(corAutor[3], corNormal[3], 4 * Time.deltaTime);
            // Unity's Vector3 equality allows a tiny tolerance, while the alpha must match
            // exactly, so the scale usually ends this stage.
            if (corAutor[3] == corNormal[3] || titulo.transform.localScale == tamanhoTitulo)
            {
                parte = 3;
            }
            // The title's alpha jumps to 0.5 at once; only its scale is animated.
            titulo.GetComponent<GUITexture>().color = corNormal;
        }
        if(parte == 3)
        {
            gameObject.GetComponent<MenuInicial>().enabled = true;
            titulo.transform.localScale = tamanhoTitulo;
            autor.GetComponent<GUITexture>().color = corNormal;
            // Removing the component ends the intro after stage 3 has run for one frame.
            Destroy(GetComponent<Introducao>());
        }
    }
}
