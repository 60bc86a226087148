/*
 * Emulates the drive's front keypad and two-line display as a fixed-size form. Clicks on the eight
 * buttons, and the F, R, P, S, Shift, arrow and Return keys, become flags in the simulator's
 * PressedKeys. A press sets its flag and swaps in the pressed image, and a release calls
 * ProcessKeysOnUp before clearing the flag. While a key stays held, timerKeyboard repeats
 * ProcessKeysDown at a shrinking interval. Every change calls Invalidate, and the Paint handler
 * redraws the display and refreshes the tip window from the simulator's mode, lights, selected
 * parameter and edit value. Keyboard_Shown picks a COM port or the virtual drive and calls
 * Initiate, and closing stops both timers before the simulator is closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DorriLio
{
    using WelreLor;
    using global::DorriLio.Dialogs;
    using TaldeLix;
    using ZenvoRia;

    /// <summary>
    /// Class Keyboard.
    /// </summary>
    /// <seealso cref="T:System.Windows.Forms.Form" />
    public class Keyboard : Form
    {
        /// <summary>
        /// The target
        /// </summary>
        protected TORLERIOSinus target;

        /// <summary>
        /// The simulator
        /// </summary>
        protected KeyboardSimulator _simulator;

        /// <summary>
        /// The timer keyboard
        /// </summary>
        private Timer timerKeyboard;

        /// <summary>
        /// The timer status
        /// </summary>
        public Timer timerStatus;

        /// <summary>
        /// The button fwd
        /// </summary>
        protected Button buttonFWD;

        /// <summary>
        /// The button rev
        /// </summary>
        protected Button buttonREV;

        /// <summary>
        /// The button prog
        /// </summary>
        protected Button buttonPROG;

        /// <summary>
        /// The button shift
        /// </summary>
        protected Button buttonSHIFT;

        /// <summary>
        /// The button stop
        /// </summary>
        protected Button buttonSTOP;

        /// <summary>
        /// The button enter
        /// </summary>
        protected Button buttonENTER;

        /// <summary>
        /// The button up
        /// </summary>
        protected Button buttonUP;

        /// <summary>
        /// The button down
        /// </summary>
        protected Button buttonDOWN;

        /// <summary>
        /// Gets the line1.
        /// </summary>
        /// <value>The line1.</value>
        protected virtual int Line1 { get { return 68; } }

        /// <summary>
        /// Gets the line2.
        /// </summary>
        /// <value>The line2.</value>
        protected virtual int Line2 { get { return 92; } }

        /// <summary>
        /// Gets the linex.
        /// </summary>
        /// <value>The linex.</value>
        protected virtual int Linex { get { return 32; } }

        /// <summary>
        /// Gets the light power.
        /// </summary>
        /// <value>The light power.</value>
        protected virtual Point LightPower { get { return new Point(34, 363); } }

        /// <summary>
        /// Gets the light run.
        /// </summary>
        /// <value>The light run.</value>
        protected virtual Point LightRun { get { return new Point(93, 363); } }

        /// <summary>
        /// Gets the light fail.
        /// </summary>
        /// <value>The light fail.</value>
        protected virtual Point LightFail { get { return new Point(153, 363); } }

        /// <summary>
        /// The fonts
        /// </summary>
        protected PrivateFontCollection fonts = new PrivateFontCollection();

        /// <summary>
        /// The tips
        /// </summary>
        protected TipHolder tips = new TipHolder();

        /// <summary>
        /// The currenttips
        /// </summary>
        protected List<Tip> currenttips = new List<Tip>();

        /// <summary>
        /// The tipdialog
        /// </summary>
        protected TipDialog tipdialog = new TipDialog();

        /// <summary>
        /// The components
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="Keyboard" /> class.
        /// </summary>
        /// <param name="Target">The target.</param>
        public Keyboard(TORLERIOSinus Target)
        {
            this.target = Target;
            // A null Target means no drive was chosen, so a virtual drive is built from the first
            // entry returned by FindDefaultSettings. Keyboard_Shown and timerStatus_Tick both read
            // the Simulation flag that the next line sets.
            if (Target == null)
            {
                this.target = TreeBuilder.FromSource(null, DorriLio.FindDefaultSettings()[0]).Node as TORLERIOSinus;
                // Simulation is set before the form is shown, so Keyboard_Shown shows the practice
                // notice and never searches for a COM port.
                this._simulator = new KeyboardSimulator(this.target, this) { Simulation = true };
            }
            else
                this._simulator = new KeyboardSimulator(Target, this);
            // InitializeComponent runs only after _simulator is assigned, because the timer and
            // every event handler it wires go through _simulator.
            this.InitializeComponent();
            // OnPaint and DrawParameterValue both build their 18-point font from
            // fonts.Families[0], so this file must load before the first paint.
            this.fonts.AddFontFile(Application.StartupPath + "/default/lcd2.TTF");
            // The loaded TipHolder replaces the empty one from the field initializer, and
            // UpdateTipDialog queries it on every repaint.
            this.tips = ObjectXMLSerializer<TipHolder>.Load(Application.StartupPath + "/default/tips.cfg");
            // The window title is taken from the simulator, so it reflects whichever drive, real
            // or virtual, was chosen above.
            this.Text = this._simulator.Text;
        }

        /// <summary>
        /// Keyboards the key down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        protected virtual void Keyboard_KeyDown(object sender, KeyEventArgs e)
        {
            // Shift only sets its bit and pressed image and calls no simulator action, so it acts
            // as a modifier for the next key. The bit test stops keyboard auto-repeat from
            // re-setting it and repainting on every repeat.
            if (e.KeyCode == Keys.ShiftKey && !((this._simulator.PressedKeys & TORLERIOKeys.SHIFT) == TORLERIOKeys.SHIFT))
            {
                this._simulator.PressedKeys |= TORLERIOKeys.SHIFT;
                this.buttonSHIFT.BackgroundImage = Properties.Resources.shift_down;
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.F && (this._simulator.PressedKeys == TORLERIOKeys.NONE || this._simulator.PressedKeys == TORLERIOKeys.SHIFT))
            {
                // The guard admits F only when nothing but Shift is down, so one panel key acts at
                // a time. Once the FWD bit is set, auto-repeat KeyDown events fail the guard, so
                // holding the key repeats only through timerKeyboard.
                this._simulator.PressedKeys |= TORLERIOKeys.FWD;
                this.buttonFWD.BackgroundImage = Properties.Resources.fwd_down;
                // The flag is set before ProcessKeysDown so the simulator sees FWD, plus Shift if
                // held. A keyboard press acts at once, unlike a mouse press, which only sets the
                // flag.
                this._simulator.ProcessKeysDown();
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.R && (this._simulator.PressedKeys == TORLERIOKeys.NONE || this._simulator.PressedKeys == TORLERIOKeys.SHIFT))
            {
                this._simulator.PressedKeys |= TORLERIOKeys.REV;
                this.buttonREV.BackgroundImage = Properties.Resources.rev_down;
                this._simulator.ProcessKeysDown();
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.P && (this._simulator.PressedKeys == TORLERIOKeys.NONE || this._simulator.PressedKeys == TORLERIOKeys.SHIFT))
            {
                this._simulator.PressedKeys |= TORLERIOKeys.PROG;
                this.buttonPROG.BackgroundImage = Properties.Resources.prog_down;
                this._simulator.ProcessKeysDown();
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.S && (this._simulator.PressedKeys == TORLERIOKeys.NONE || this._simulator.PressedKeys == TORLERIOKeys.SHIFT))
            {
                // S follows the same pattern as F, R and P. It has no Shift-only exception, so
                // Shift+S is accepted as well.
                this._simulator.PressedKeys |= TORLERIOKeys.STOP;
                this.buttonSTOP.BackgroundImage = Properties.Resources.stop_down;
                this._simulator.ProcessKeysDown();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Keyboards the key up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        protected virtual void Keyboard_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing the Shift key clears its bit even when the on-screen Shift button set it,
            // because both share one flag.
            if (e.KeyCode == Keys.ShiftKey)
            {
                this._simulator.PressedKeys &= ~TORLERIOKeys.SHIFT;
                this.buttonSHIFT.BackgroundImage = Properties.Resources.shift;
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.F && ((this._simulator.PressedKeys & TORLERIOKeys.FWD) == TORLERIOKeys.FWD))
            {
                // ProcessKeysOnUp runs while FWD is still in PressedKeys, so the simulator can
                // tell which key was released. The bit is cleared only afterwards, and every
                // release branch below keeps this order.
                this._simulator.ProcessKeysOnUp();
                this._simulator.PressedKeys &= ~TORLERIOKeys.FWD;
                this.buttonFWD.BackgroundImage = Properties.Resources.fwd;
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.R && ((this._simulator.PressedKeys & TORLERIOKeys.REV) == TORLERIOKeys.REV))
            {
                this._simulator.ProcessKeysOnUp();
                this._simulator.PressedKeys &= ~TORLERIOKeys.REV;
                this.buttonREV.BackgroundImage = Properties.Resources.rev;
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.Up && ((this._simulator.PressedKeys & TORLERIOKeys.UP) == TORLERIOKeys.UP))
            {
                // Up, Down and Return are pressed through ProcessCmdKey and UpdateKeys, but their
                // release arrives here like the other keys. The bit test ignores a release whose
                // press was never recorded.
                this._simulator.ProcessKeysOnUp();
                this._simulator.PressedKeys &= ~TORLERIOKeys.UP;
                this.buttonUP.BackgroundImage = Properties.Resources.up;
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.Down && ((this._simulator.PressedKeys & TORLERIOKeys.DOWN) == TORLERIOKeys.DOWN))
            {
                this._simulator.ProcessKeysOnUp();
                this._simulator.PressedKeys &= ~TORLERIOKeys.DOWN;
                this.buttonDOWN.BackgroundImage = Properties.Resources.down;
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.Return && ((this._simulator.PressedKeys & TORLERIOKeys.ENTER) == TORLERIOKeys.ENTER))
            {
                this._simulator.ProcessKeysOnUp();
                this._simulator.PressedKeys &= ~TORLERIOKeys.ENTER;
                this.buttonENTER.BackgroundImage = Properties.Resources.enter;
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.P && ((this._simulator.PressedKeys & TORLERIOKeys.PROG) == TORLERIOKeys.PROG))
            {
                this._simulator.ProcessKeysOnUp();
                this._simulator.PressedKeys &= ~TORLERIOKeys.PROG;
                this.buttonPROG.BackgroundImage = Properties.Resources.prog;
                this.Invalidate();
            }
            else if (e.KeyCode == Keys.S && ((this._simulator.PressedKeys & TORLERIOKeys.STOP) == TORLERIOKeys.STOP))
            {
                this._simulator.ProcessKeysOnUp();
                this._simulator.PressedKeys &= ~TORLERIOKeys.STOP;
                this.buttonSTOP.BackgroundImage = Properties.Resources.stop1;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Buttons the FWD_ mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void buttonFWD_MouseDown(object sender, MouseEventArgs e)
        {
            // A mouse press only sets the flag and image and doesn't call ProcessKeysDown. The
            // action then comes from ProcessKeysOnUp on release, or from timerKeyboard repeats if
            // the button is held.
            this.buttonFWD.BackgroundImage = Properties.Resources.fwd_down;
            this._simulator.PressedKeys |= TORLERIOKeys.FWD;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the FWD_ mouse up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void buttonFWD_MouseUp(object sender, EventArgs e)
        {
            this.buttonFWD.BackgroundImage = Properties.Resources.fwd;
            // As with the keyboard, ProcessKeysOnUp runs before the FWD bit is cleared.
            this._simulator.ProcessKeysOnUp();
            this._simulator.PressedKeys &= ~TORLERIOKeys.FWD;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the REV_ mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void buttonREV_MouseDown(object sender, MouseEventArgs e)
        {
            this.buttonREV.BackgroundImage = Properties.Resources.rev_down;
            this._simulator.PressedKeys |= TORLERIOKeys.REV;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the REV_ mouse up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void buttonREV_MouseUp(object sender, MouseEventArgs e)
        {
            this.buttonREV.BackgroundImage = Properties.Resources.rev;
            this._simulator.ProcessKeysOnUp();
            this._simulator.PressedKeys &= ~TORLERIOKeys.REV;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the PROG_ mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void buttonPROG_MouseDown(object sender, MouseEventArgs e)
        {
            this.buttonPROG.BackgroundImage = Properties.Resources.prog_down;
            this._simulator.PressedKeys |= TORLERIOKeys.PROG;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the PROG_ mouse up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void buttonPROG_MouseUp(object sender, MouseEventArgs e)
        {
            this.buttonPROG.BackgroundImage = Properties.Resources.prog;
            this._simulator.ProcessKeysOnUp();
            this._simulator.PressedKeys &= ~TORLERIOKeys.PROG;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the shift_ mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void buttonSHIFT_MouseDown(object sender, MouseEventArgs e)
        {
            // The on-screen Shift is momentary. It is cleared on mouse up and never calls the
            // simulator, so it has to be held while another key is released.
            this.buttonSHIFT.BackgroundImage = Properties.Resources.shift_down;
            this._simulator.PressedKeys |= TORLERIOKeys.SHIFT;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the shift_ mouse up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void buttonSHIFT_MouseUp(object sender, MouseEventArgs e)
        {
            this.buttonSHIFT.BackgroundImage = Properties.Resources.shift;
            this._simulator.PressedKeys &= ~TORLERIOKeys.SHIFT;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the STOP_ mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void buttonSTOP_MouseDown(object sender, MouseEventArgs e)
        {
            this.buttonSTOP.BackgroundImage = Properties.Resources.stop_down;
            this._simulator.PressedKeys |= TORLERIOKeys.STOP;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the STOP_ mouse up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void buttonSTOP_MouseUp(object sender, MouseEventArgs e)
        {
            this.buttonSTOP.BackgroundImage = Properties.Resources.stop1;
            this._simulator.ProcessKeysOnUp();
            this._simulator.PressedKeys &= ~TORLERIOKeys.STOP;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the ENTER_ mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void buttonENTER_MouseDown(object sender, MouseEventArgs e)
        {
            // Enter pressed with the mouse, like the other buttons, waits for release or a timer
            // repeat. Return pressed on the keyboard calls ProcessKeysDown at once in UpdateKeys.
            this.buttonENTER.BackgroundImage = Properties.Resources.enter_down;
            this._simulator.PressedKeys |= TORLERIOKeys.ENTER;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the ENTER_ mouse up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void buttonENTER_MouseUp(object sender, MouseEventArgs e)
        {
            this.buttonENTER.BackgroundImage = Properties.Resources.enter;
            this._simulator.ProcessKeysOnUp();
            this._simulator.PressedKeys &= ~TORLERIOKeys.ENTER;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the UP_ mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void buttonUP_MouseDown(object sender, MouseEventArgs e)
        {
            this.buttonUP.BackgroundImage = Properties.Resources.up_down;
            this._simulator.PressedKeys |= TORLERIOKeys.UP;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the UP_ mouse up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void buttonUP_MouseUp(object sender, MouseEventArgs e)
        {
            this.buttonUP.BackgroundImage = Properties.Resources.up;
            this._simulator.ProcessKeysOnUp();
            this._simulator.PressedKeys &= ~TORLERIOKeys.UP;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the DOWN_ mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void buttonDOWN_MouseDown(object sender, MouseEventArgs e)
        {
            this.buttonDOWN.BackgroundImage = Properties.Resources.down_down;
            this._simulator.PressedKeys |= TORLERIOKeys.DOWN;
            this.Invalidate();
        }

        /// <summary>
        /// Buttons the DOWN_ mouse up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void buttonDOWN_MouseUp(object sender, MouseEventArgs e)
        {
            this.buttonDOWN.BackgroundImage = Properties.Resources.down;
            this._simulator.ProcessKeysOnUp();
            this._simulator.PressedKeys &= ~TORLERIOKeys.DOWN;
            this.Invalidate();
        }

        /// <summary>
        /// Draws the string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <param name="b">The b.</param>
        /// <param name="p">The p.</param>
        /// <param name="g">The g.</param>
        protected void DrawString(string text, Font font, Brush b, Point p, Graphics g)
        {
            // A copy drawn in a fixed colour one pixel right and down, then the text in brush b on
            // top of it, gives the LCD characters a drop-shadow look.
            using (SolidBrush shadow = new SolidBrush(Color.FromArgb(122, 208, 0)))
                g.DrawString(text, font, shadow, new Point(p.X + 1, p.Y + 1));
            g.DrawString(text, font, b, p);
        }

        /// <summary>
        /// Called when [paint].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PaintEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPaint(object sender, PaintEventArgs e)
        {
            // The tip window is refreshed on every repaint, before drawing, so it tracks the same
            // PressedKeys and mode that the display shows.
            this.UpdateTipDialog();
            Graphics g = e.Graphics;
            // A new 18-point font from the private LCD font family is made on each paint and
            // disposed at its end. Text positions below assume each character is 16 pixels wide.
            Font font = new Font(this.fonts.Families[0], 18F, FontStyle.Regular);
            string display = this._simulator.GetDisplayText();
            // The display text is read before ScaleActFreq is called, while every ActFreq value
            // drawn below is read after it.
            this._simulator.ScaleActFreq();

            // DISPLAY STUFF
            if (this._simulator.StatusLights == Lights.NONE)
                g.DrawString("Connecting", font, Brushes.White, new Point(10, 15));
            else
            {
                // The modes are bit tests taken in priority order: tuning beats wait, wait beats
                // programming. The external and local views are drawn only when none of these bits
                // is set.
                if ((this._simulator.CurrentMode & Modes.TUNING_MODE) == Modes.TUNING_MODE)
                {
                    this.DrawString("Tuning", font, Brushes.Black, new Point(this.Linex, this.Line1), g);
                    this.DrawString("Wait I", font, Brushes.Black, new Point(this.Linex, this.Line2), g);
                }
                else if ((this._simulator.CurrentMode & Modes.WAIT) == Modes.WAIT)
                {
                    this.DrawString(display, font, Brushes.Black, new Point(this.Linex, this.Line1), g);
                }
                else if ((this._simulator.CurrentMode & Modes.PROG_MODE) == Modes.PROG_MODE)
                {
                    if (this._simulator.SelectedParam is ParameterGroup)
                    {
                        if (this._simulator.SelectedParam.Parent is ParameterGroup)
                        {
                            this.DrawString(this._simulator.SelectedParam.Parent.Name, font, Brushes.Black, new Point(this.Linex, this.Line1), g);
                            this.DrawString(this._simulator.SelectedParam.Name, font, Brushes.Black, new Point(this.Linex, this.Line2), g);
                        }
                        else
                        {
                            this.DrawString("ParGroup", font, Brushes.Black, new Point(this.Linex, this.Line1), g);
                            this.DrawString(this._simulator.SelectedParam.Name, font, Brushes.Black, new Point(this.Linex, this.Line2), g);
                        }
                    }
                    else if (this._simulator.SelectedParam is ParameterNode)
                    {
                        ParameterNode n = this._simulator.SelectedParam as ParameterNode;
                        if ((!String.IsNullOrEmpty(n.ID)) && n.ID.Substring(0, 3) == "E02")
                        {
                            // EditValue is overwritten with the stored value, so an E02 entry
                            // never shows a pending edit.
                            this._simulator.EditValue.RealValue = n.RealValue;
                            this.DrawString(this._simulator.InverterStatus.FindOption(n.HighValue).ToString(), font, Brushes.Black, new Point(this.Linex, this.Line1), g);
                        }
                        else
                            this.DrawString(this._simulator.SelectedParam.Name, font, Brushes.Black, new Point(this.Linex, this.Line1), g);
                        this.DrawParameterValue(g, n);
                    }
                }
                else
                {
                    // EXT and LOCAL are tested independently, not as else branches, so each view
                    // is drawn whenever its bit is set.
                    if ((this._simulator.CurrentMode & Modes.EXT_MODE) == Modes.EXT_MODE)
                    {
                        this.DrawString(display, font, Brushes.Black, new Point(this.Linex, this.Line1), g);
                        ParameterNode actFreq = this._simulator.ActFreq;
                        string Value = actFreq.RealValue.ToString("0." + new string('0', actFreq.Digits));
                        // The value is right-aligned so it ends at x=112, where the unit starts.
                        // For example, "50.00" has 5 characters and starts at 112 - 80 = 32.
                        this.DrawString(Value, font, Brushes.Black, new Point(112 - Value.Length * 16, this.Line2), g);
                        this.DrawString(actFreq.Unit, font, Brushes.Black, new Point(112, this.Line2), g);
                    }
                    if ((this._simulator.CurrentMode & Modes.LOCAL_MODE) == Modes.LOCAL_MODE)
                    {
                        this.DrawString(display, font, Brushes.Black, new Point(this.Linex, this.Line1), g);
                        if ((this._simulator.StatusLights & Lights.RUN) == Lights.RUN)
                        {
                            ParameterNode actFreq = this._simulator.ActFreq;
                            string Value = actFreq.RealValue.ToString("0." + new string('0', actFreq.Digits));
                            this.DrawString(Value, font, Brushes.Black, new Point(112 - Value.Length * 16, this.Line2), g);
                            this.DrawString(actFreq.Unit, font, Brushes.Black, new Point(112, this.Line2), g);
                        }
                        else
                        {
                            this.DrawParameterValue(g, this._simulator.SelectedParam);
                        }
                    }
                }
            }
            // The lamps are drawn last, at fixed points, and they appear even while "Connecting"
            // is shown. Each lamp is drawn only when its bit is set, so with no bits set the
            // background's unlit lamps stay visible.
            if ((this._simulator.StatusLights & Lights.POWER) == Lights.POWER) g.DrawImageUnscaled(Properties.Resources.green_on, this.LightPower);
            if ((this._simulator.StatusLights & Lights.RUN) == Lights.RUN) g.DrawImageUnscaled(Properties.Resources.green_on, this.LightRun);
            if ((this._simulator.StatusLights & Lights.FAIL) == Lights.FAIL) g.DrawImageUnscaled(Properties.Resources.red_on, this.LightFail);
            font.Dispose();
        }

        /// <summary>
        /// Draws the parameter value.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="n">The node.</param>
        protected void DrawParameterValue(Graphics g, INode n)
        {
            // Any node that isn't a ParameterNode, including a null node, draws nothing.
            if (!(n is ParameterNode)) return;
            ParameterNode p = n as ParameterNode;
            Font font = new Font(this.fonts.Families[0], 18F, FontStyle.Regular);
            if (String.IsNullOrEmpty(p.ID) || p.ID.Substring(0, 3) != "E02")
            {
                if ((this._simulator.StatusLights & Lights.RUN) == Lights.RUN && !p.CTRL)
                {
                    this.DrawString("R", font, Brushes.Black, new Point(144, this.Line1), g);
                    // Resetting EditValue to the stored value whenever "R" is shown means no
                    // pending edit survives while the parameter is locked.
                    this._simulator.EditValue.RealValue = p.RealValue;
                }
                else if (p.ReadOnly)
                {
                    this.DrawString("R", font, Brushes.Black, new Point(144, this.Line1), g);
                    this._simulator.EditValue.RealValue = p.RealValue;
                }
                else if (p.RealValue != this._simulator.EditValue.RealValue && !p.ReadOnly)
                    this.DrawString("*", font, Brushes.Black, new Point(144, this.Line1), g);
            }
            if (p.ParameterOptions.Count > 0)
                this.DrawString(this._simulator.EditValue.ToString(), font, Brushes.Black, new Point(this.Linex, this.Line2), g);
            else
            {
                // The default text has no fixed decimals. When EditValue has Digits, it is padded
                // to that many, for example Digits 2 turns 7.5 into "7.50".
                string Value = this._simulator.EditValue.RealValue.ToString();
                string Unit = p.Unit;
                if (this._simulator.EditValue.Digits > 0)
                    Value = this._simulator.EditValue.RealValue.ToString("0." + new string('0', this._simulator.EditValue.Digits));

                switch (p.Format)
                {
                    case NumberFormat.BIN:
                        // Binary shows the stored RealValue, not EditValue, padded to 8 digits and
                        // cut to the last 8. For example, 5 becomes "00000101", and 300
                        // ("100101100") becomes "00101100".
                        Value = Convert.ToString((int)p.RealValue, 2).PadLeft(8, '0');
                        Value = Value.Length > 8 ? Value.Substring((Value.Length - 8), 8) : Value;
                        this.DrawString(Value, font, Brushes.Black, new Point(32, this.Line2), g);
                        break;
                    case NumberFormat.HEX:
                        // Hex shows "$" at x=32 and then EditValue in 4 hex digits at x=48, padded
                        // and cut to the last 4. For example, 255 becomes "00FF", and a negative
                        // value keeps the low 4 of its 8 digits.
                        this.DrawString("$", font, Brushes.Black, new Point(32, this.Line2), g);
                        int i = (int)this._simulator.EditValue.RealValue;
                        Value = i.ToString("X").PadLeft(4, '0');
                        Value = Value.Length > 4 ? Value.Substring((Value.Length - 4), 4) : Value;
                        this.DrawString(Value, font, Brushes.Black, new Point(48, this.Line2), g);
                        break;
                    default:
                        // Values under 6 characters end at x=112 with the unit after them. For
                        // example, "12.5" starts at 112 - 64 = 48.
                        if (Value.Length < 6)
                        {
                            this.DrawString(Value, font, Brushes.Black, new Point(112 - Value.Length * 16, this.Line2), g);
                            this.DrawString(Unit, font, Brushes.Black, new Point(112, this.Line2), g);
                        }
                        else
                        {
                            // A 6-character value with a 2-letter unit is shifted one cell right
                            // to end at 128. For example, "123.45" starts at 128 - 96 = 32.
                            if (Value.Length < 7 && Unit.Trim().Length == 2)
                            {
                                this.DrawString(Value, font, Brushes.Black, new Point(128 - Value.Length * 16, this.Line2), g);
                                this.DrawString(Unit.Trim(), font, Brushes.Black, new Point(128, this.Line2), g);
                            }
                            else
                            {
                                // The line is treated as 8 cells of 16 px starting at x=32, and
                                // the unit takes 2 or 3 of them. The value is cut to what is left,
                                // and a dangling separator is dropped. For example, "1234.567"
                                // with "rpm" keeps 5 cells, giving "1234." and then "1234".
                                int CharacterCount = 8 - (Unit.Trim().Length <= 2 ? 2 : 3); // *16 in pos
                                Value = Value.Length > CharacterCount ? Value.Substring(0, CharacterCount) : Value;
                                Value = Value.TrimEnd(',', '.');
                                // Values of up to 5 characters end at cell 5. Longer values end at
                                // CharacterCount. For example, "1234" starts at 32 + 80 - 64 = 48
                                // with its unit at 112, and "123456" with "Hz" starts at 32 with
                                // its unit at 128.
                                int StartPos = Value.Length <= 5 ? 5 : CharacterCount;
                                this.DrawString(Value, font, Brushes.Black, new Point(32 + StartPos * 16 - Value.Length * 16, this.Line2), g);
                                this.DrawString(Unit.Trim(), font, Brushes.Black, new Point(32 + StartPos * 16, this.Line2), g);
                            }
                        }
                        break;
                }
            }
            font.Dispose();
        }

        /// <summary>
        /// Keyboards the shown.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Keyboard_Shown(object sender, EventArgs e)
        {
            // With a virtual drive there is no port to find, so the user is only told that changes
            // have no real effect.
            if (this._simulator.Simulation)
            {
                MessageBox.Show(this, "You have started the keyboard simulation with no inverter slected.\r\nThis simulation will use a virtual inverter.\r\nChanges made will have no real effect.", "Simulation", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The port is looked up from the drive's ComPort setting. A missing port and a
                // busy port each let the user switch to simulation or close the form.
                this._simulator.Comport = DorriLio.FindPort(this.target.ComPort);
                if (this._simulator.Comport == null)
                {
                    MessageBox.Show(this, "Can't find COM port\r\nPlease check inverter connection setting!", "COM error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this._simulator.Simulation = MessageBox.Show(this, "Simulate keyboard without communication to inverter?", "Simulation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    if (!this._simulator.Simulation)
                    {
                        // Returning after Close skips Initiate and the rest of the setup for a
                        // form that is shutting down.
                        this.Close();
                        return;
                    }
                }
                else if (this._simulator.Comport.IsBusy)
                {
                    MessageBox.Show(this, "COM Port is busy. \r\nPlease select another COM Port.", "COM Port busy", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this._simulator.Simulation = MessageBox.Show(this, "Simulate keyboard without communication to inverter?", "Simulation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                    if (!this._simulator.Simulation)
                    {
                        this.Close();
                        return;
                    }
                }
            }
            // Initiate runs only after Simulation and Comport are settled, whichever path led
            // here.
            this._simulator.Initiate();
            // StartFWCop is read only after Initiate, and a value of 4.2 or less brings up the
            // old-firmware notice before the form is used.
            if (this._simulator.StartFWCop <= 4.2) MessageBox.Show(this, "Old firmware detected!\r\nFirmware 420 and below has limited support for keyboard simulation", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // OnMove is called directly so the tip window sits beside the form before it is first
            // shown.
            this.OnMove(null, null);
            if (Globals.ShowKeyboardTips)
            {
                if (!this.tipdialog.IsDisposed) this.tipdialog.Show();
                // Showing the tip window takes focus, so focus returns here so that key presses
                // keep reaching this form's handlers.
                this.Focus();
            }
        }

        /// <summary>
        /// Keyboards the location changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnMove(object sender, EventArgs e)
        {
            int sizeableBorderWidth = SystemInformation.Border3DSize.Width;
            // The tip window is placed to the right of the form, with a gap of one 3-D border
            // width plus 8 px, and its top edge aligned. For example, a form at Left 100 and Width
            // 215 with a 2 px border puts the tip window at 325.
            this.tipdialog.Left = this.Left + this.Width + sizeableBorderWidth + 8;
            this.tipdialog.Top = this.Top;
        }

        /// <summary>
        /// Keyboards the location changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Keyboard_LocationChanged(object sender, EventArgs e)
        {
            // LocationChanged and Move both end up in OnMove, so the tip window follows the form
            // however its position changes.
            this.OnMove(sender, e);
        }

        /// <summary>
        /// Keyboards the form closing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
        private void Keyboard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The form is hidden first, then both timers are stopped before the simulator is
            // closed, so no tick can call ProcessKeysDown or Update on a closed simulator.
            this.Hide();
            this.timerStatus.Stop();
            this.timerKeyboard.Stop();
            this._simulator.Close();
            // The tip window is a separate form that isn't owned here, so it has to be closed
            // explicitly.
            this.tipdialog.Close();
            this.Dispose();
        }

        /// <summary>
        /// Timers the keyboard_ tick.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void timerKeyboard_Tick(object sender, EventArgs e)
        {
            // While no panel key is held, the interval is parked at 525. The first tick after a
            // press then only brings it down to 500, which is not below 500, so the first repeat
            // waits one more 500 ms tick.
            if (this._simulator.PressedKeys == TORLERIOKeys.NONE || this._simulator.PressedKeys == TORLERIOKeys.SHIFT)
                this.timerKeyboard.Interval = 525; // change timer back to 500 after key is depressed
            else
            {
                // Each later tick shortens the wait by 25 ms down to a floor of 80 ms and repeats
                // ProcessKeysDown. For example, the ticks come at 475, 450 and so on, reaching 80
                // after 17 repeats.
                this.timerKeyboard.Interval -= 25; // change timer from 500 down to 80 in 25ms steps while a key is held
                if (this.timerKeyboard.Interval < 80) this.timerKeyboard.Interval = 80;
                if (this.timerKeyboard.Interval < 500) this._simulator.ProcessKeysDown();
            }
        }

        /// <summary>
        /// Timers the status_ tick.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void timerStatus_Tick(object sender, EventArgs e)
        {
            // The status poll is skipped while a previous update is still running, so updates
            // never overlap. Virtual drives are never polled.
            if (!this._simulator.UpdateThreadIsBusy && !this._simulator.Simulation) this._simulator.Update();
        }

        /// <summary>
        /// Updates the tip dialog.
        /// </summary>
        private void UpdateTipDialog()
        {
            // Once the user has closed the tip window it is disposed, and tips are no longer
            // computed.
            if (this.tipdialog.IsDisposed) return;

            // Menu is always passed empty. Only the key state, the mode and the selected node's ID
            // narrow the tips.
            string Menu = "";
            string Actelement = "";
            if (this._simulator.SelectedParam != null && this._simulator.SelectedParam is ParameterNode) 
                Actelement = (this._simulator.SelectedParam as ParameterNode).ID;
            // For a group or null selection, Actelement stays empty.
            List<Tip> NewTips = this.tips.GetCurrentTips(this._simulator.PressedKeys, this._simulator.CurrentMode, Menu, Actelement);
            bool isdifferent = false;
            // The list is rebuilt only when the count differs or a new tip isn't in the current
            // list. The same tips in another order, for example [A,B] against [B,A], count as
            // unchanged and cause no rewrite on a repaint.
            if (currenttips.Count != NewTips.Count) isdifferent = true;
            foreach (var item in NewTips)
            {
                if (!this.currenttips.Contains(item)) isdifferent = true;
            }
            if (!isdifferent) return;

            this.currenttips = NewTips;
            // The rich text box is cleared, then each tip is appended at the selection: a bold
            // title, then its text followed by a blank line.
            this.tipdialog.richTextBox1.Text = "";
            Font headerfont = new Font("Verdana", 10F, FontStyle.Bold);
            Font normalfont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            foreach (var item in this.currenttips)
            {
                this.tipdialog.richTextBox1.SelectionFont = headerfont;
                this.tipdialog.richTextBox1.SelectedText += item.Title;
                this.tipdialog.richTextBox1.SelectionFont = normalfont;
                this.tipdialog.richTextBox1.SelectedText += "\r\n" + item.TipText + "\r\n\r\n";
            }
        }

        /// <summary>
        /// Updates the keys.
        /// </summary>
        /// <param name="keyData">The key data.</param>
        protected virtual void UpdateKeys(Keys keyData)
        {
            // Arrow keys and Return are caught in ProcessCmdKey, before a focused button can use
            // them for navigation or a click. Up and Down accept a held Shift, but Return must
            // come alone.
            if ((keyData == Keys.Up || keyData == (Keys.Up | Keys.Shift)) && (this._simulator.PressedKeys == TORLERIOKeys.NONE || this._simulator.PressedKeys == TORLERIOKeys.SHIFT))
            {
                this._simulator.PressedKeys |= TORLERIOKeys.UP;
                this.buttonUP.BackgroundImage = Properties.Resources.up_down;
                this.Invalidate();
            }
            else if ((keyData == Keys.Down || keyData == (Keys.Down | Keys.Shift)) && (this._simulator.PressedKeys == TORLERIOKeys.NONE || this._simulator.PressedKeys == TORLERIOKeys.SHIFT))
            {
                // Like a mouse press, an Up or Down key press only sets the flag, and its action
                // comes from timerKeyboard or from the release.
                this._simulator.PressedKeys |= TORLERIOKeys.DOWN;
                this.buttonDOWN.BackgroundImage = Properties.Resources.down_down;
                this.Invalidate();
            }
            else if (keyData == Keys.Return && (this._simulator.PressedKeys == TORLERIOKeys.NONE || this._simulator.PressedKeys == TORLERIOKeys.SHIFT))
            {
                this._simulator.PressedKeys |= TORLERIOKeys.ENTER;
                this.buttonENTER.BackgroundImage = Properties.Resources.enter_down;
                // Return acts on press as well as on release, like F, R, P and S.
                this._simulator.ProcessKeysDown();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">A <see cref="T:System.Windows.Forms.Message" />, passed by reference, that represents the window message to process.</param>
        /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
        /// <returns>true if the character was processed by the control; otherwise, false.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base handler still runs, so normal command-key handling and the KeyUp that
            // clears the flag are kept.
            this.UpdateKeys(keyData);
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns both timers, so disposing it also stops and frees them.
            if ((disposing) && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

/// <summary>
/// The designer layout places the eight 50 px buttons and wires their MouseDown and MouseUp
/// handlers. timerKeyboard is enabled at 500 ms, while timerStatus is created disabled at 1000 ms.
/// KeyPreview lets the form's KeyDown and KeyUp see keys before a focused button does, and
/// DoubleBuffered keeps the frequent Invalidate repaints from flickering.
/// </summary>
private void InitializeComponent()
{
this.components = new System.ComponentModel.Container();
System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Keyboard));
this.buttonFWD = new System.Windows.Forms.Button();
this.buttonREV = new System.Windows.Forms.Button();
this.buttonPROG = new System.Windows.Forms.Button();
this.buttonSHIFT = new System.Windows.Forms.Button();
this.buttonSTOP = new System.Windows.Forms.Button();
this.buttonENTER = new System.Windows.Forms.Button();
this.buttonUP = new System.Windows.Forms.Button();
this.buttonDOWN = new System.Windows.Forms.Button();
this.timerKeyboard = new System.Windows.Forms.Timer(this.components);
this.timerStatus = new System.Windows.Forms.Timer(this.components);
this.SuspendLayout();
// 
// buttonFWD
// 
this.buttonFWD.BackgroundImage = global::DorriLio.Properties.Resources.fwd;
this.buttonFWD.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
this.buttonFWD.Cursor = System.Windows.Forms.Cursors.Hand;
this.buttonFWD.FlatAppearance.BorderSize = 0;
this.buttonFWD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
this.buttonFWD.Location = new System.Drawing.Point(15, 168);
this.buttonFWD.Name = "buttonFWD";
this.buttonFWD.Size = new System.Drawing.Size(50, 50);
this.buttonFWD.TabIndex = 0;
this.buttonFWD.UseVisualStyleBackColor = true;
this.buttonFWD.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonFWD_MouseDown);
this.buttonFWD.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonFWD_MouseUp);
// 
// buttonREV
// 
this.buttonREV.BackgroundImage = global::DorriLio.Properties.Resources.rev;
this.buttonREV.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
this.buttonREV.Cursor = System.Windows.Forms.Cursors.Hand;
this.buttonREV.FlatAppearance.BorderSize = 0;
this.buttonREV.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
this.buttonREV.Location = new System.Drawing.Point(75, 168);
this.buttonREV.Name = "buttonREV";
this.buttonREV.Size = new System.Drawing.Size(50, 50);
this.buttonREV.TabIndex = 1;
this.buttonREV.UseVisualStyleBackColor = true;
this.buttonREV.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonREV_MouseDown);
this.buttonREV.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonREV_MouseUp);
// 
// buttonPROG
// 
this.buttonPROG.BackgroundImage = global::DorriLio.Properties.Resources.prog;
this.buttonPROG.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
this.buttonPROG.Cursor = System.Windows.Forms.Cursors.Hand;
this.buttonPROG.FlatAppearance.BorderSize = 0;
this.buttonPROG.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
this.buttonPROG.Location = new System.Drawing.Point(15, 228);
this.buttonPROG.Name = "buttonPROG";
this.buttonPROG.Size = new System.Drawing.Size(50, 50);
this.buttonPROG.TabIndex = 2;
this.buttonPROG.UseVisualStyleBackColor = true;
this.buttonPROG.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonPROG_MouseDown);
this.buttonPROG.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonPROG_MouseUp);
// 
// buttonSHIFT
// 
this.buttonSHIFT.BackgroundImage = global::DorriLio.Properties.Resources.shift;
this.buttonSHIFT.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
this.buttonSHIFT.Cursor = System.Windows.Forms.Cursors.Hand;
this.buttonSHIFT.FlatAppearance.BorderSize = 0;
this.buttonSHIFT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
this.buttonSHIFT.Location = new System.Drawing.Point(75, 228);
this.buttonSHIFT.Name = "buttonSHIFT";
this.buttonSHIFT.Size = new System.Drawing.Size(50, 50);
this.buttonSHIFT.TabIndex = 3;
this.buttonSHIFT.UseVisualStyleBackColor = true;
this.buttonSHIFT.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonSHIFT_MouseDown);
this.buttonSHIFT.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonSHIFT_MouseUp);
// 
// buttonSTOP
// 
this.buttonSTOP.BackgroundImage = global::DorriLio.Properties.Resources.stop1;
this.buttonSTOP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
this.buttonSTOP.Cursor = System.Windows.Forms.Cursors.Hand;
this.buttonSTOP.FlatAppearance.BorderSize = 0;
this.buttonSTOP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
this.buttonSTOP.Location = new System.Drawing.Point(15, 288);
this.buttonSTOP.Name = "buttonSTOP";
this.buttonSTOP.Size = new System.Drawing.Size(50, 50);
this.buttonSTOP.TabIndex = 4;
this.buttonSTOP.UseVisualStyleBackColor = true;
this.buttonSTOP.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonSTOP_MouseDown);
this.buttonSTOP.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonSTOP_MouseUp);
// 
// buttonENTER
// 
this.buttonENTER.BackgroundImage = global::DorriLio.Properties.Resources.enter;
this.buttonENTER.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
this.buttonENTER.Cursor = System.Windows.Forms.Cursors.Hand;
this.buttonENTER.FlatAppearance.BorderSize = 0;
this.buttonENTER.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
this.buttonENTER.Location = new System.Drawing.Point(75, 288);
this.buttonENTER.Name = "buttonENTER";
this.buttonENTER.Size = new System.Drawing.Size(50, 50);
this.buttonENTER.TabIndex = 5;
this.buttonENTER.UseVisualStyleBackColor = true;
this.buttonENTER.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonENTER_MouseDown);
this.buttonENTER.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonENTER_MouseUp);
// 
// buttonUP
// 
this.buttonUP.BackgroundImage = global::DorriLio.Properties.Resources.up;
this.buttonUP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
this.buttonUP.Cursor = System.Windows.Forms.Cursors.Hand;
this.buttonUP.FlatAppearance.BorderSize = 0;
this.buttonUP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
this.buttonUP.Location = new System.Drawing.Point(136, 187);
this.buttonUP.Name = "buttonUP";
this.buttonUP.Size = new System.Drawing.Size(50, 52);
this.buttonUP.TabIndex = 6;
this.buttonUP.UseVisualStyleBackColor = true;
this.buttonUP.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonUP_MouseDown);
this.buttonUP.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonUP_MouseUp);
// 
// buttonDOWN
// 
this.buttonDOWN.BackgroundImage = global::DorriLio.Properties.Resources.down;
this.buttonDOWN.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
this.buttonDOWN.Cursor = System.Windows.Forms.Cursors.Hand;
this.buttonDOWN.FlatAppearance.BorderSize = 0;
this.buttonDOWN.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
this.buttonDOWN.Location = new System.Drawing.Point(136, 267);
this.buttonDOWN.Name = "buttonDOWN";
this.buttonDOWN.Size = new System.Drawing.Size(50, 52);
this.buttonDOWN.TabIndex = 7;
this.buttonDOWN.UseVisualStyleBackColor = true;
this.buttonDOWN.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonDOWN_MouseDown);
this.buttonDOWN.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonDOWN_MouseUp);
// 
// timerKeyboard
// 
this.timerKeyboard.Enabled = true;
this.timerKeyboard.Interval = 500;
this.timerKeyboard.Tick += new System.EventHandler(this.timerKeyboard_Tick);
// 
// timerStatus
// 
this.timerStatus.Interval = 1000;
this.timerStatus.Tick += new System.EventHandler(this.timerStatus_Tick);
// 
// Keyboard
// 
this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.BackgroundImage = global::DorriLio.Properties.Resources.background1;
this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
this.ClientSize = new System.Drawing.Size(199, 399);
this.Controls.Add(this.buttonDOWN);
this.Controls.Add(this.buttonUP);
this.Controls.Add(this.buttonENTER);
this.Controls.Add(this.buttonSTOP);
this.Controls.Add(this.buttonSHIFT);
this.Controls.Add(this.buttonPROG);
this.Controls.Add(this.buttonREV);
this.Controls.Add(this.buttonFWD);
this.DoubleBuffered = true;
this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
this.KeyPreview = true;
this.MaximizeBox = false;
this.MinimizeBox = false;
this.Name = "Keyboard";
this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
this.Text = "Keyboard";
this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Keyboard_FormClosing);
this.Shown += new System.EventHandler(this.Keyboard_Shown);
this.LocationChanged += new System.EventHandler(this.Keyboard_LocationChanged);
this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Keyboard_KeyDown);
this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Keyboard_KeyUp);
this.Move += new System.EventHandler(this.OnMove);
this.ResumeLayout(false);

}
    }
}
