# Stand-in for the board on the UART: a pseudo-terminal whose far side runs sh, as a board's shell
# console does. Its port end is linked at Config.ini's Com_port; prints the device's process id.
import configparser, os, pty, sys, tty
config = configparser.ConfigParser()
config.read(os.path.join(os.path.dirname(__file__), "../src/CommonCsharpInterface/Config.ini"))
port = config["UART"]["Com_port"]
master, slave = pty.openpty()
tty.setraw(slave)
if os.path.lexists(port):
    os.remove(port)
os.symlink(os.ttyname(slave), port)
pid = os.fork()
if pid:
    print(pid)
    sys.exit()
os.set_inheritable(slave, True)  # keeps the port's end open between calls
for fd in 0, 1, 2:
    os.dup2(master, fd)
os.execvp("sh", ["sh", "+i"])
