/*
 * Flashes the sprite on and off, then parks it off-screen. SetFlash shows it at (x, y) and arms
 * state 100. FixedUpdate then hides it two steps after each time it is shown, and calls
 * MainMgr.EndWhiteFlash once the count is used up.
 */
using UnityEngine;

public class White : MonoBehaviour
{
  private float x;
  private float y;
  private float x_hide;
  private float y_hide;
  private int timer;
  private int state;
  private SpriteRenderer spRenderer;
  private float alpha;
  private int flash_cnt;
  private MainMgr mainMgr;

  // Start is called before the first frame update
  void Start()
  {
    mainMgr = FindObjectOfType<MainMgr>();
    x = 0;
    y = -0.88f;
    x_hide = 0;
    y_hide = 100;
    timer = 0;
    state = 0;
    spRenderer = GetComponent<SpriteRenderer>();
    alpha = 0;
    flash_cnt = 0;
  }

  // Update is called once per frame
  void Update()
  {

  }

  void FixedUpdate()
  {
    if (state == 100)
    {
      int time_base = 4;
      if (timer == time_base / 2)
      {
        alpha = 0;
        Color c = spRenderer.color;
        c.a = alpha;
        spRenderer.color = c;

        // For example, SetFlash(1) shows it, hides it, shows it again with the count dropping to
        // 0, then hides it and ends.
        if (flash_cnt <= 0)
        {
          state = 0;
          Vector3 temp = new Vector3();
          temp.x = x_hide;
          temp.y = y_hide;
          temp.z = 0;
          transform.position = temp;
          mainMgr.EndWhiteFlash();
        }
      }

      // timer is reset to 0 and then incremented below, so later cycles last four steps.
      if (timer == time_base)
      {
        alpha = 1;
        Color c = spRenderer.color;
        c.a = alpha;
        spRenderer.color = c;

        flash_cnt--;
        timer = 0;
      }
    }
    timer++;

  }

  /// <summary>
  /// Needs Start to have run first, because spRenderer is assigned there.
  /// </summary>
  public void SetFlash(int cnt)
  {
    flash_cnt = cnt;
    timer = 0;
    state = 100;
    alpha = 1;
    Color c = spRenderer.color;
    c.a = alpha;
    spRenderer.color = c;
    Vector3 temp = new Vector3();
    temp.x = x;
    temp.y = y;
    temp.z = 0;
    transform.position = temp;
  }
}
