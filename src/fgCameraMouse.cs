/*
 * Free-look camera: each Update turns yaw and pitch by the pointer's offset from the screen
 * center, moves the position with the arrow keys in the camera's own frame, and writes a look-at
 * matrix to fgDraw.Get.View. While the game is active the pointer is put back at the center each
 * frame, which is what turns that offset into a per-frame delta.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    public class fgCameraMouse : fgLib
    {
        Vector3 cameraPosition;
        Vector3 cameraTarget;
        Vector3 cameraReference;
        float aspectRatio;

        float cameraYaw, cameraPitch;

        /// <summary>
        /// Taken once, right after centering, so it keeps holding the center position that every
        /// frame's pointer is measured against.
        /// </summary>
        MouseState mouseStateCache;

        public fgCameraMouse(int update_order)
            : base(update_order)
        {
            cameraPosition = new Vector3(12, 8, 13);
            cameraReference = new Vector3(0, 0, 1);
            cameraTarget = cameraReference + cameraPosition;
            cameraYaw = -2.5f;
            cameraPitch = .26f;
            
            aspectRatio = (float)fgGame.ScreenSize.Width / fgGame.ScreenSize.Height;

            Mouse.SetPosition(fgGame.ScreenSize.Width / 2, fgGame.ScreenSize.Height / 2);
            mouseStateCache = Mouse.GetState();
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keyboard = Keyboard.GetState();
            MouseState mouse = Mouse.GetState();

            Vector3 moveVector = Vector3.Zero;
            
            // Speeds scale by frame time: at 1/60 s an arrow key moves 10 / 60 ≈ 0.17 units per
            // frame, i.e. 10 units per second.
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;
            
            if (keyboard.IsKeyDown(Keys.Up))
                moveVector.Z += 10 * time;
            if (keyboard.IsKeyDown(Keys.Down))
                moveVector.Z -= 10 * time;
            if (keyboard.IsKeyDown(Keys.Left))
                moveVector.X += 10 * time;
            if (keyboard.IsKeyDown(Keys.Right))
                moveVector.X -= 10 * time;
            
            float deltaX = mouse.X - mouseStateCache.X;
            float deltaY = mouse.Y - mouseStateCache.Y;

            // The offset only turns the camera while the window has focus, as only then is the
            // pointer brought back to the center below.
            if (Game.IsActive)
            {
                // Turning scales by frame time too: 30 pixels off center at 1/60 s adds 30 × 0.2 /
                // 60 = 0.1 radian.
                cameraPitch += deltaY * .2f * time;
                cameraYaw -= deltaX * .2f * time;
            }
            
            // Keeping pitch just short of ±90° stops the look direction from lining up with
            // Vector3.Up, where CreateLookAt has no defined orientation.
            cameraPitch = MathHelper.Clamp(cameraPitch, MathHelper.ToRadians(-89.9f), MathHelper.ToRadians(89.9f));

            if (Game.IsActive)
            {
                Mouse.SetPosition(fgGame.ScreenSize.Width / 2, fgGame.ScreenSize.Height / 2);
            }

            // With XNA's row vectors the pitch about X is applied before the yaw about Y, so the
            // +Z reference is tilted first and then swung around.
            Matrix rotationMatrix = Matrix.CreateRotationX(cameraPitch) * Matrix.CreateRotationY(cameraYaw);
            Vector3 transformedReference = Vector3.Transform(cameraReference, rotationMatrix);

            // Movement is rotated with the view, so Up goes toward where the camera looks, pitch
            // included.
            cameraPosition += Vector3.Transform(moveVector, rotationMatrix);
            cameraTarget = transformedReference + cameraPosition;

            fgDraw.Get.View = Matrix.CreateLookAt(cameraPosition, cameraTarget, Vector3.Up);
        }
    }
}
