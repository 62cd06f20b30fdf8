using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class LoadImage : MonoBehaviour
{
    public Texture2D tx;
    public static LoadImage instance;
    public List<Texture2D> allTex2d = new List<Texture2D>();

    void Awake()
    {
        instance = this;
    }

   
    /// <summary>
    ///   加载路径下的所有图片
    /// </summary>
    /// <param name="path"></param>
    public void load(string path)
    {
        List<string> allPath = new List<string>();
        string allowPicType = "*.jpg|*.png";                                            //需要加载的图片格式
        string[] pic_arr = allowPicType.Split('|');
        for (int i = 0; i < pic_arr.Length; i++)
        {
            // Only JPG and PNG, the formats Texture2D.LoadImage decodes. Results are grouped by
            // pattern, JPG then PNG, so allTex2d follows that grouping rather than file names.
            string[] files = Directory.GetFiles(path, pic_arr[i]);                      //搜寻目录下的所有图片
            for (int j = 0; j < files.Length; j++)                                      //获取该目录下所有指定类型的图片files.length
            {
                allPath.Add(files[j]);                                                  //全部记录在allpach这个数组中
            }
        }

        // load only appends. Calling it again keeps the earlier textures and adds the new ones
        // after them.
        for (int i = 0; i < allPath.Count; i++)
        {
            // 100x100 is only a starting size. Texture2D.LoadImage resizes the texture to the
            // decoded image.
            Texture2D tex = new Texture2D(100, 100);                                    //创建一个空图片容器
            tex.LoadImage(getImageByte(allPath[i]));                                    //加载该图片
            allTex2d.Add(tex);                                                          //记录到数组中
        }
    }

    //得到该目录下图片的个数
    public int Num(string path)
    {
        int num = 0;
        string allowPicType = "*.jpg|*.png";
        string[] pic_arr = allowPicType.Split('|');
        for (int i = 0; i < pic_arr.Length; i++)
        {
            // Uses the same patterns as load, so the count matches how many textures load adds for
            // this folder.
            string[] files = Directory.GetFiles(path, pic_arr[i]);                      //搜寻目录下的所有图片
            num += files.Length;
        }
        return num;
    }

    //文件夹下文件的个数
    public int FileNum(string path)
    {
        int num = 0;
        DirectoryInfo folder = new DirectoryInfo(path);
        // Counts every file of any type, unlike Num, which counts only the two image patterns.
        foreach (FileInfo file in folder.GetFiles())
        {
            num++;
        }
        return num;
    }

    /// <summary>
    /// 加载一张图片
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public Texture2D loadOne(string path)
    {
        // tx is overwritten on each call, so it only refers to the most recently loaded texture.
        tx = new Texture2D(100, 100);                                    //创建一个空图片容器
        tx.LoadImage(getImageByte(path));                                //加载该图片
        return tx;
    }

    //加载图片流
    private static byte[] getImageByte(string imagePath)
    {
        // Reads the whole file into memory, read-only. FileMode.Open throws if the path does not
        // exist; the stream is closed even when reading throws.
        using (FileStream fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read)) //创建文件流
        {
            byte[] imageByte = new byte[fileStream.Length];               //创建文件长度缓冲区
            fileStream.Read(imageByte, 0, imageByte.Length);              //读取文件
            return imageByte;
        }
    }
}
