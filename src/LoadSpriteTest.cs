/*
 * Downloads each image in imageURL, saves it as a PNG and shows it as a sprite on the matching
 * SpriteRenderer. Start launches one coroutine per URL. Each coroutine waits for its download,
 * writes the texture to a file named after its index, then reads that file back into a new texture
 * and sprite. The arrays are matched by index, so fileName and sR need at least as many entries as
 * imageURL.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class LoadSpriteTest : MonoBehaviour
{
    public string[] imageURL;
    public string[] fileName;
    public SpriteRenderer[] sR;
    private void Start()
    {
        for(int i =0 ;i<imageURL.Length;i++)
        {
            StartCoroutine(StartJob(imageURL[i],Application.persistentDataPath, fileName[i], i));            
        }
    }

    public IEnumerator StartJob ( string url , string path ,string name,int i) 
    {
        yield return StartCoroutine ( RealLoadImage ( url, path , name , i));
    }

    IEnumerator RealLoadImage ( string url , string path,string name ,int i) 
    {
        WWW imageURLWWW = new WWW(url);
        yield return imageURLWWW;
        // A failed download is skipped without a message, so that slot's sprite stays as it was.
        if ( imageURLWWW.isDone && imageURLWWW.error == null ) {
            Texture2D texture = imageURLWWW.texture;
            var bytes = texture.EncodeToPNG();
            string path1 = PathForFile("Item" + i +".png");
            print("Path: " + path1);
            File.WriteAllBytes(path1, bytes);
            AddSprite(path1,i);
        }
    }

    void AddSprite(string path ,int i)
    {
        byte[] pixelData = File.ReadAllBytes(path);
        
        // LoadImage replaces the 2x2 size with the decoded image's own dimensions.
        Texture2D Tex2D = new Texture2D(2,2);
        Tex2D.LoadImage(pixelData);
        Sprite s = Sprite.Create(Tex2D, new Rect(0, 0, Tex2D.width, Tex2D.height), new Vector2(0.5f, 0.5f));

        sR[i].sprite = s;

    }

    string PathForFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Drops the last five characters and then the final path segment before adding
            // Documents, e.g. /x/y/z/abcde becomes /x/y/z, giving /x/y/z/Documents/Item0.png.
            string path = Application.persistentDataPath.Substring(0, Application.persistentDataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            // Uses the parent folder of dataPath, e.g. /p/Proj/Assets gives /p/Proj/Item0.png.
            string path = Application.dataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }

}
