using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
  private static void WavesPlasma(ref WavesPlasmaState a)
  {
    // Draw background
    a.ctx.fillStyle = "black";
    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

    for (var j = 0; j < a.waves.length; j++)
    {
      dynamic wave = a.waves[j];

      int y = (int)JS.floor(wave.x);

      var yCoord = (int)JS.floor(wave.y + a.amplitude * JS.sin(y));

      var yMax = (int)JS.floor(yCoord + JS.random() * 5);

      a.ctx.fillStyle = "white";
      a.ctx.beginPath();
      a.ctx.moveTo(y, wave.y);
      for (int x = y; x < a.canvas.Item1; x++)
      {
        a.ctx.lineTo(x, yCoord + x - y);
        if (JS.random() > 0.9)
        {
          // The sand speck row is clamped to 0..height, so a random offset past the bottom lands
          // on the edge.
          a.ctx.fillRect(JS.floor(x), (int)JS.max(0, JS.min(yMax, a.canvas.Item2)), 1, 1);
        }
      }

      a.ctx.stroke();
    }

    // Positions advance only after every wave is drawn, so all waves in one frame use the same
    // step.
    for (int j = 0; j < a.waves.length; j++)
    {
      dynamic wave = a.waves[j];
      dynamic w = wave;
      var speed = a.xSpeed;
      w.x += speed;

      if (wave.x > a.canvas.Item1)
      {
        // Restarting at -waveSize lets a wave re-enter from the left edge instead of popping in.
        wave.x = -a.waveSize;
      }
    }
  }

  private static void CoolGreen(ref CoolGreenState a)
  {
    var ctx = a.ctx;

    // Set background color to Black
    ctx.fillStyle = "black";
    ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

    // Set the color of the curves
    ctx.strokeStyle = "white";
    ctx.lineWidth = 2;

    // Loop through rows (y) for curves
    for (int y = 0; y < a.canvas.Item2; y++)
    {
      // The angle is bumped once per row, so one frame advances it by 0.01 times the height; a
      // height of 64 adds 0.64.
      int midX = (int)Math.Floor(
        y * JS.sin(a.angle + y / 10.0) + a.canvas.Item1 / 2.0
      );
      int nextX = (int)Math.Floor(
        (y + 1) * JS.sin(a.angle + (y + 1) / 10.0) + a.canvas.Item1 / 2.0
      );

      // Draw a line from (midX, y) to (nextX, y + 1)
      ctx.beginPath();
      ctx.moveTo(midX, y);
      ctx.lineTo(nextX, y + 1);
      ctx.stroke();

      // Loop through vertical offsets (s) for plotting intersecting pixels
      for (int s = -5; s <= 5; s++)
        if ((y + s) % 10 < 5)
        {
          int x = (int)Math.Floor(
            a.canvas.Item1 / 2.0 + s * JS.sin(a.angle + y / 10.0)
          );
          ctx.fillRect(x, y + s, 1, 1);
        }

      // Adjust the angle to create a dynamic curve effect
      a.angle += 0.01;
    }

    // Adjust speeds for curve and line movement
    a.xSpeed = JS.cos(a.angle) * 0.5;
    a.ySpeed = -JS.sin(a.angle) * 0.2;
  }

  private static void Ditheredplasmashader(int x, int y, double intensity,
    ref DitheredPlasmaState a)
  {
    // Intensity is bucketed into tenths and capped at 9 to stay inside ditherPatterns; 0.45 gives
    // pattern 4.
    var colorDepth = (int)JS.min(9, JS.floor(intensity * 10));
    var pattern = a.ditherPatterns[colorDepth];
    // Cells are 2x2: (x%2)+(y%2)*2 picks slot 0..3 for non-negative coordinates. A pattern shorter
    // than the slot leaves that pixel black instead of going out of range.
    var patternIndex = (x % 2) + ((y % 2) * 2);

    if (patternIndex < pattern.Length && pattern[patternIndex] == 1)
    {
      a.ctx.fillStyle = "White";
      a.ctx.fillRect(
        x,
        y,
        1,
        1
      );
    }
  }

  internal static double ComputePlasmaIntensity(double x, double y, double time)
  {
    var valX = JS.sin(x * 0.1 + time) * 0.3;
    var valY = JS.cos(x * 0.05 + time * 0.7) * 0.2;
    var wave = JS.sin(y * 0.05 + time * 0.3) * 0.1;

    // Each term is bounded (±0.3, ±0.2, ±0.1), so the sum plus 0.6 is 0..1.2 and the result is
    // 0..0.6.
    return (valX + valY + wave + 0.6) * 0.5;
  }

  private static void Dithered_Plasma_Shader(
    ref DitheredPlasmaState a
  )
  {
    a.ctx.fillStyle = "Black";
    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

    for (var y = 0; y < a.canvas.Item2; y++)
    {
      for (var x = 0; x < a.canvas.Item1; x++)
      {
        // Center-based distance and angle for circular effect
        double centerX = a.canvas.Item1 / 2;
        double centerY = a.canvas.Item2 / 2;

        var dx = x - centerX;
        var dy = y - centerY;

        var distance = JS.sqrt(dx * dx + dy * dy);
        var angle = JS.atan2(dy, dx);

        // Combine distance-based fade and angular symmetry
        var plasmaValue = ComputePlasmaIntensity(distance, angle + a.angle, a.angle);
        // The fade reaches zero at 40% of the canvas width from the center; with a width of 100,
        // pixels 40 or more away get intensity 0.
        var fadeEffect = JS.max(
          0.0,
          1.0 - (distance / (a.canvas.Item1 * 0.4))
        );
        var intensity = plasmaValue * fadeEffect;

        Ditheredplasmashader(x, y, intensity, ref a);
      }
    }

    // The angle feeds both the rotation and the time term of the plasma.
    a.angle += a.speed;
  }

  private static void runShaderP(ref ShaderPState a)
  {
    a.ctx.fillStyle = "black";
    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

    for (var row = 0; row < a.rows; row++)
    {
      // The offset is sin(pi*row/rows)*10: 0 for the top row, up to 10 pixels for middle rows,
      // pushing them down.
      var horizontalOffset = JS.sin(
        (double)row / (double)a.rows * JS.PI
      ) * 10;

      for (var col = 0; col < a.cols; col++)
      {
        // About half the cells light each frame, so the noise is fresh every call.
        if (JS.random() < 0.5)
        {
          a.ctx.fillStyle = "white";
          a.ctx.fillRect(
            col * a.pixelSize,
            (row * a.pixelSize) + (int)JS.floor(horizontalOffset),
            a.pixelSize,
            a.pixelSize
          );
        }
      }
    }
  }

  private static void SimpleSandstorm_Summoned(ref SandstormState a)
  {
    a.ctx.fillStyle = "black";
    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

    a.ctx.strokeStyle = "white";
    a.ctx.lineWidth = 1;

    // Start drawing pixel-perfect sand waves
    for (var x = 10; x < a.canvas.Item1 - 10; x++)
    {
      var waveY = JS.sin(a.angle + x / 5) * 20 + a.canvas.Item2 / 2;

      // Draw a line of pixels forming a wave
      a.ctx.beginPath();
      a.ctx.moveTo(x, waveY);
      a.ctx.lineTo(x + 10, waveY);
      a.ctx.stroke();

      // Add small vertical pixels to simulate sand
      for (var i = 0; i < 10; i++)
      {
        var sx = x + (i * 20);
        double var = JS.sin(a.angle + i / 5) * 3;
        a.ctx.beginPath();
        a.ctx.moveTo(sx, waveY - var);
        a.ctx.lineTo(sx, waveY + var);
        a.ctx.stroke();
      }
    }

    a.angle += 0.01;
  }
  private static void SimpleSpiderweb(ref SpiderwebState a)
  {
    // Copy the current pixels
    for (var j = 0; j < a.canvas.Item2; j++)
    {
      for (var f = 0; f < a.canvas.Item1; f++)
      {
        // Pixels are saved before the clear below wipes the buffer; previousFrame must be at least
        // as large as the canvas.
        a.previousFrame[j][f] = a.ctx.pixelBuffer[j][f];
      }
    }

    // Draw background
    a.ctx.fillStyle = "Black";
    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

    // Add blur effect
    for (var j = 0; j < a.canvas.Item2; j++)
    {
      for (var f = 0; f < a.canvas.Item1; f++)
      {
        if (a.previousFrame[j][f] > 0)
        {
          var r = a.random.Next(100);
          // Each lit pixel from the last frame survives with a 70% chance, so old drawing thins
          // out over a few frames into a trail.
          if (r < 70)
          {
            a.ctx.pixelBuffer[j][f] = a.previousFrame[j][f];
          }
        }
      }
    }

    var spokeCount = 10;
    var ringSpacing = 12;

    // Add spiders lines
    for (var j = 0; j < spokeCount; j++)
    {
      double line_xshift = JS.sin(a.x + j) * 5;
      a.ctx.beginPath();
      a.ctx.moveTo(j * ringSpacing, a.y + line_xshift);
      a.ctx.lineTo((j + 1) * ringSpacing, a.y - line_xshift);
      a.ctx.strokeStyle = "White";
      a.ctx.lineWidth = 2;
      a.ctx.stroke();
    }

    // Add spiders
    for (var j = 0; j < 10; j++)
    {
      // Spider offsets span plus or minus half the canvas, so some squares may fall outside it.
      double pixelX = JS.sin(a.x + j) * a.canvas.Item1 / 2;
      double pixelY = JS.cos(a.x + j) * a.canvas.Item2 / 2;
      a.ctx.fillStyle = "White";
      a.ctx.fillRect(pixelX + (j * ringSpacing), pixelY + a.y, 5, 5);
    }

    for (var j = 0; j < spokeCount; j++)
    {
      // Every spoke shares one angle, so the segments join into a single line of 10*12 = 120
      // pixels from the center.
      var angle = (Math.PI / 2) - a.x; // Base angle for all spokes
      double x1 = a.canvas.Item1 / 2 + JS.cos(angle) * j * ringSpacing;
      double y1 = a.canvas.Item2 / 2 + JS.sin(angle) * j * ringSpacing;
      double x2 = a.canvas.Item1 / 2 + JS.cos(angle) * (j + 1) * ringSpacing;
      double y2 = a.canvas.Item2 / 2 + JS.sin(angle) * (j + 1) * ringSpacing;

      a.ctx.beginPath();
      a.ctx.moveTo(x1, y1);
      a.ctx.lineTo(x2, y2);
      a.ctx.strokeStyle = "White";
      a.ctx.lineWidth = 2;
      a.ctx.stroke();
    }

    a.x += 0.01;
  }






    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class CoolGreenState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic angle;
        public dynamic xSpeed;
        public dynamic ySpeed;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class DitheredPlasmaState
    {
        public dynamic ditherPatterns;
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic angle;
        public dynamic speed;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class SandstormState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic angle;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class ShaderPState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic rows;
        public dynamic cols;
        public dynamic pixelSize;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class SpiderwebState
    {
        public (int, int) canvas;
        public dynamic previousFrame;
        public Canvas ctx;
        public dynamic random;
        public dynamic x;
        public dynamic y;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class WavesPlasmaState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> waves;
        public dynamic amplitude;
        public dynamic xSpeed;
        public dynamic waveSize;
    }
}
